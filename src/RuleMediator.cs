/*
 * Pop-up that explains the rules of a screen (its explain button passes the text). The close
 * button hides it again.
 */
using UnityEngine;

public class RuleMediator : BaseMediator
{
    private CLabel lab_rule;
    private CButton btn_close;
    private string m_ruleText = string.Empty;

    public RuleMediator()
        : base("panel_ui_rule")
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        lab_rule = panel.GetElementBase("(Label)rule", true) as CLabel;
        btn_close = panel.GetElementBase("(Button)close", true) as CButton;
        btn_close.SetClickDelegate(Close);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        lab_rule.Text = m_ruleText;
    }

    /// <summary>
    /// Opens the pop-up with text.
    /// </summary>
    public void SetRule(string text)
    {
        m_ruleText = text != null ? text : string.Empty;
        Open();
    }
}
