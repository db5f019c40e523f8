/*
 * Lets the player switch the display language between Simplified Chinese and English. Each button
 * opens an OK/Cancel confirmation popup. Only an OK click stores the new language in the game
 * config and then sets the client's game state to Login. Cancel leaves everything as it was.
 */
using UnityEngine;
using eProto;

public class ChangeLanguageMediator : BaseMediator
{
    public ChangeLanguageMediator() :base("panel_ui_changelanguage")
    {

    }

    private CButton btn_chinese;
    private CButton btn_english;
    protected override void AddEvent()
    {
        base.AddEvent();
        btn_chinese = panel.GetElementBase("(Button)chinese") as CButton;
        btn_chinese.SetClickDelegate(OnClickChinese);
        btn_english = panel.GetElementBase("(Button)english") as CButton;
        btn_english.SetClickDelegate(OnClickEnglish);
    }


    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)select", 9000014);
        CLabel lab_chinese = panel.GetElementBase("(Label)chinese") as CLabel;
        // The language names are written literally rather than fetched with Common.GetText, so
        // each option always appears in its own language whatever the current setting.
        lab_chinese.Text = "简体中文";
        CLabel lab_english = panel.GetElementBase("(Label)english") as CLabel;
        lab_english.Text = "English";
    }

    /// <summary>
    /// 点击中文按钮
    /// </summary>
    /// <param name="button"></param>
    private void OnClickChinese(CButton button)
    {
        PopFrameMediator _PopFrameMediator = SingletonObject<PopFrameMediator>.GetInst();
        _PopFrameMediator.SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2000030),
        delegate(PopFrameMediator.ClickType clickType)
        {
            // Any click type other than OK leaves both the language and the game state unchanged.
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                // The language is changed before the state switch, so it is already in place when
                // the Login state begins.
                SingletonObject<CGameConfig>.GetInst().ChangeLanguage(eLanguageType.SimpleChinese);
                SingletonBehaviour<ClientMain>.GetInst().SetGameState(eGameState.Login);
            }
        }, true);
    }


    /// <summary>
    /// 点击英文按钮
    /// </summary>
    /// <param name="button"></param>
    private void OnClickEnglish(CButton button)
    {
        PopFrameMediator _PopFrameMediator = SingletonObject<PopFrameMediator>.GetInst();
        _PopFrameMediator.SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2000030),
        delegate(PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                // Same order as the Chinese handler: store the language, then move to Login.
                SingletonObject<CGameConfig>.GetInst().ChangeLanguage(eLanguageType.English);
                SingletonBehaviour<ClientMain>.GetInst().SetGameState(eGameState.Login);
            }
        }, true);
    }

}
