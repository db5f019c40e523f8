/*
 * Shows a text notice on the login screen. UpdateNotice stores the text and opens the panel.
 * ShowNotice fills the label once the panel is open and adds a collider to the label's parent.
 */
using UnityEngine;
using System;

public class SystemNoticeMediator : BaseMediator
{
    private CLabel _labContent;
    private CButton _btnClose;

	CUITexture tex_textBg;
    public SystemNoticeMediator() : base("panel_ui_systemnotice"){}
    protected override void AddEvent()
    {
        base.AddEvent();
        _labContent = panel.GetElementBase("(Label)content") as CLabel;
        _btnClose = panel.GetElementBase("(Button)fanhui") as CButton;
        if (_btnClose != null)
        {
            _btnClose.SetClickDelegate(this.OnClickClose);
        }
		
		tex_textBg = this.panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
    }

    private void OnClickClose(CButton btn)
    {
        Close();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(this.panel, "(Label)title2", 2000005);
        Common.SetStaticLabel(this.panel, "(Label)fanhuitip", 2000006);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
		UITool.LoadIconTexture(tex_textBg, "title_ration", eResType.Public, null, false);
    }

    private string mNoticeText;
    public void UpdateNotice(string notice)
    {
        // Notices that arrive outside the login state are dropped.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() != eGameState.Login)
        {
            //当前版本如果强制更新公告只在登录界面有 其他界面不会更新
            return;
        }

        if (string.IsNullOrEmpty(notice))
            return;

        //公告换行符
        mNoticeText = notice.Replace("@", "\n");

        // Every '@' has already become a line break, so "A@B" shows on two lines. ShowNotice runs
        // as the open callback, so the label is filled after opening.
        Open(ShowNotice);
    }

    private void ShowNotice()
    {
        _labContent.Text = mNoticeText;

        //公告背景板加box 使文字可点击
        GameObject parent = _labContent.ElementObj.transform.parent.gameObject;
        if (parent != null)
        {
            NGUITools.AddWidgetCollider(parent);
        }
    }
}
