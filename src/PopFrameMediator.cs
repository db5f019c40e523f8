/*
 * Shows queued message boxes one at a time, in three layouts: a single OK button, OK and Cancel,
 * or a titled tip. Callers add PopInfo entries through SetPopFrameText, SetPopFrameTips or
 * SetCallBack. The head of mPopList is the entry on screen: UpdatePanel renders it through
 * setPopFrameShow and scales it in with a tween whose OnComplete enables clicks and the
 * full-screen close. Each button handler dequeues the head, runs its callbacks and closes, and
 * Close reopens the panel while entries remain. Currency sprite names and "%p" markers in the text
 * become runs of spaces, and item icons are placed over them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopFrameMediator : BaseMediator
{
    public PopFrameMediator()
        : base("panel_ui_messagebox", null)
    {
    }

    private CButton msgCancel;
    private CButton msgOk;
    private CButton tipCancel;
    private CButton tipOk;
    private CButton m_cbClose;
    private CLabel msgText;
    private CLabel tipText;
    private CLabel tipTitle;
    private CSprite mItemIcon1;
    private CSprite mItemIcon2;

    private GameObject mObjBox;
    private Dictionary<string, GameObject> mMessageObj = new Dictionary<string, GameObject>();
    /// <summary>
    /// Pending messages. The head is the one displayed, and it stays queued until a button handler
    /// dequeues it.
    /// </summary>
    private Queue<PopInfo> mPopList = new Queue<PopInfo>();
    /// <summary>
    /// The last entry rendered. Nothing here resets it on close, so CurrentPopFrameType keeps
    /// reporting its type afterwards.
    /// </summary>
    private PopInfo m_currPopInfo;
    private UITweenControl<TweenScale> tweenControl;
    /// <summary>
    /// False from the start of the open tween until OnComplete. Every button handler ignores clicks
    /// while it is false.
    /// </summary>
    private bool m_bCanClick;
    private bool m_bCanFullCancel = true;
    /// <summary>
    /// Sprite names that ChangeText searches for in the text. Their order here decides which icon
    /// slot each one gets, not their position in the text.
    /// </summary>
    private static readonly string[] Item_Icon_Name = new string[] { "resource_diamond1", "resource_gold1" };
    /// <summary>
    /// Run of spaces that holds an icon's place in the label. ResetLabelLanguage sets it, making it
    /// longer for English.
    /// </summary>
    private string StringSpace;

    /// <summary>
    /// Caches the panel widgets and wires the three message buttons. The full-screen Close button
    /// gets no handler here; OnComplete assigns one later.
    /// </summary>
    protected override void AddEvent()
    {
        msgCancel = (panel.GetElementBase("(Button)msg_cancel", true) as CButton);
        msgOk = (panel.GetElementBase("(Button)msg_ok", true) as CButton);
        tipOk = (panel.GetElementBase("(Button)tip_ok", true) as CButton);

        msgText = (panel.GetElementBase("(Label)msg_text", true) as CLabel);
        tipText = (panel.GetElementBase("(Label)tip_text", true) as CLabel);
        tipTitle = (panel.GetElementBase("(Label)tip_title", true) as CLabel);

        m_cbClose = (panel.GetElementBase("(Button)Close", true) as CButton);
        m_cbClose.SetClickDelegate(null, 0u, true, false);

        // The icon pivots are set to top-left, so LocalPosition in SetIcon places the top-left
        // corner. That is why SetIcon subtracts half the sprite width.
        mItemIcon1 = panel.GetElementBase("(Sprite)itemicon1", true) as CSprite;
        (mItemIcon1.MySprite).pivot = UIWidget.Pivot.TopLeft;
        mItemIcon2 = panel.GetElementBase("(Sprite)itemicon2", true) as CSprite;
        (mItemIcon2.MySprite).pivot = UIWidget.Pivot.TopLeft;

        mObjBox = panel.ElementObj.transform.FindChild("box").gameObject;

        if (tweenControl == null)
        {
            tweenControl = panel.GetTweenScale();
        }

        msgCancel.SetClickDelegate(CancelBtnOnClick);
        msgOk.SetClickDelegate(OkBtnOnClick);
        tipOk.SetClickDelegate(OkBtnOnClick);

        Transform box = mObjBox.transform;
        // Maps every child of box into mMessageObj by name. Dictionary.Add throws if two children
        // share a name.
        for (int i = 0, count = box.childCount; i < count; i++)
        {
            mMessageObj.Add(box.GetChild(i).name, box.GetChild(i).gameObject);
        }
        // The box's groups come with the panel's prefab; a blank placeholder box makes them when asked for by name.
        foreach (string name in new string[] { "msg", "tip" })
        {
            if (!mMessageObj.ContainsKey(name))
            {
                mMessageObj.Add(name, box.FindChild(name).gameObject);
            }
        }
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        if (msgCancel != null)
        {
            msgCancel.Text = Common.GetText(9000001);
        }
        if (msgOk != null)
        {
            msgOk.Text = Common.GetText(9000000);
        }
        if (tipOk != null)
        {
            tipOk.Text = Common.GetText(9000000);
        }
        // The space run is sized per language to leave room for an icon. SetIcon also uses its
        // length to compute the icon's horizontal offset.
        if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.English)
        {
            StringSpace = "         ";
        }
        else
        {
            StringSpace = "       ";
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        if (IsOpen)
        {
            // The full-screen close stays unbound and the box stays at zero scale until the tween
            // finishes.
            m_cbClose.SetClickDelegate(null);

            mObjBox.transform.localScale = Vector3.zero;
            if (mPopList.Count > 0)
            {
                // The head is peeked, not dequeued; it leaves the queue only when a button handler
                // takes it.
                PopInfo data = mPopList.Peek();
                m_currPopInfo = data;
                m_bCanFullCancel = data.mCanFullCancel;
                setPopFrameShow(data.mType, data.mText);
            }
            else
            {
                // With nothing queued, the method returns before the tween starts, so m_bCanClick
                // keeps its previous value.
                MyLog.LogError("Error : mPopList count is 0");
                return;
            }
            tweenControl.AddTweener(mObjBox);
            tweenControl.SetFinishDelegate(null, true);
            tweenControl.RemoveEventDelegate();
            // The curve keys rise from 0 to 1 at 0.2, then drop to 0.9 at 0.35. The tween applies
            // this curve while scaling the box from zero to one over 0.3 seconds.
            AnimationCurve curve = new AnimationCurve()
            {
                keys = new Keyframe[]
                {
                    new Keyframe(0, 0),
                    new Keyframe(0.2f, 1),
                    new Keyframe(0.35f, 0.9f)
                },
            };
            tweenControl.Begin(mObjBox, Vector3.zero, Vector3.one, 0.3f, 0f, AnimationCurveTool.CurveBaseType.ConstantCurve,
                UITweener.Method.EaseIn, UITweener.Style.Once, 0, curve);

            // The earlier finish delegate is cleared, then OnComplete is bound after Begin so it
            // fires for this tween. Clicks stay blocked until then.
            tweenControl.SetFinishDelegate(OnComplete, true);
            m_bCanClick = false;

            SingletonObject<LoadingCircleMediator>.GetInst().Close();
        }
    }

    private void OnComplete()
    {
        tweenControl.SetFinishDelegate(null, true);
        tweenControl.RemoveEventDelegate();
        m_bCanClick = true;

        // The full-screen close is bound only for entries created with CanFullCancel true, and it
        // reports ClickType.None.
        if (m_bCanFullCancel == true)
        {
            m_cbClose.SetClickDelegate(CancelCloseBtnOnClick);
        }
        else
        {
            m_cbClose.SetClickDelegate(null);
        }

        //for enable collider box
        if (msgCancel.IsActive())
        {
            msgCancel.EnabledEvent(false);
            msgCancel.EnabledEvent(true);
        }
        if (msgCancel.IsActive())
        {
            msgCancel.EnabledEvent(false);
            msgCancel.EnabledEvent(true);
        }
        if (msgOk.IsActive())
        {
            msgOk.EnabledEvent(false);
            msgOk.EnabledEvent(true);
        }
        if (tipOk.IsActive())
        {
            tipOk.EnabledEvent(false);
            tipOk.EnabledEvent(true);
        }

    }

    public override void Close(CButton source = null)
    {
        base.Close(source);

        // Closed from outside (all screens closing, no button) while the shown message is unanswered:
        // the messages asked for by the screens that closed go with them. A message that an answer's
        // callback asks for shows next.
        if (source == null && mPopList.Count > 0 && mPopList.Peek() == m_currPopInfo)
        {
            mPopList.Clear();
        }
        // Reopening here is what advances to the next queued entry after a button answer.
        if (mPopList.Count > 0)
        {
            Open();
        }
    }
    private void OkBtnOnClick(CButton source)
    {
        if (m_bCanClick == false)
        {
            return;
        }
        if (mPopList.Count > 0)
        {
            // OK runs both callbacks of the dequeued entry: the parameterless one first, then the
            // click-type one with clickOk. Close then reopens the panel if more entries remain.
            PopInfo data = mPopList.Dequeue();
            if (data.mCallBack != null)
            {
                data.mCallBack();
            }
            if (data.mBtnCallBack != null)
            {
                data.mBtnCallBack(ClickType.clickOk);
            }
        }
        Close(source);
    }
    private void CancelBtnOnClick(CButton source)
    {
        if (m_bCanClick == false)
        {
            return;
        }
        if (mPopList.Count > 0)
        {
            // Cancel runs only the click-type callback, with clickCancel; mCallBack is never
            // called.
            PopInfo data = mPopList.Dequeue();
            if (data.mBtnCallBack != null)
            {
                data.mBtnCallBack(ClickType.clickCancel);
            }
        }
        Close(source);
    }
    private void CancelCloseBtnOnClick(CButton source)
    {
        if (m_bCanClick == false)
        {
            return;
        }
        if (mPopList.Count > 0)
        {
            // The full-screen close reports ClickType.None and also skips mCallBack.
            PopInfo data = mPopList.Dequeue();
            if (data.mBtnCallBack != null)
            {
                data.mBtnCallBack(ClickType.None);
            }
        }
        Close(source);
    }

    public PopFrameType CurrentPopFrameType
    {
        get
        {
            if (m_currPopInfo != null)
            {
                return m_currPopInfo.mType;
            }
            else
            {
                return PopFrameType.None;
            }
        }
    }

    /// <summary>
    /// One queued message: its text, its layout, the callback used by each SetPopFrameText
    /// overload, and whether the full-screen close may dismiss it.
    /// </summary>
    public class PopInfo
    {
        public string mText;
        public PopFrameType mType;
        public PopFrameCallBack mCallBack;
        public ButtonClickCallBack mBtnCallBack;
        public bool mCanFullCancel = true;
    }

    private void setPopFrameShow(PopFrameType type, string popText)
    {
        //clear 
        foreach (KeyValuePair<string, GameObject> item in mMessageObj)
        {
            item.Value.SetActive(false);
        }

        NGUIText.fontScale = 1.0f;
        switch (type)
        {
            case PopFrameType.singleOkButton:
                mMessageObj["msg"].SetActive(true);
                msgCancel.SetActive(false);

                // ChangeText below still swaps icon names for spaces, but SetIcon isn't called in
                // this layout, so both icons stay hidden.
                mItemIcon1.SetActive(false);
                mItemIcon2.SetActive(false);

                msgOk.LocalPosition = new Vector3(0, -90, 0);
                if (popText != null)
                {
                    popText = ChangeText(popText);
                    msgText.Text = popText;
                    msgText.MyLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
                    // NGUIText is shared static state. The measuring width, font size, spacing and
                    // line height are copied from msgText before measuring; otherwise the size
                    // would come from whatever was measured last.
                    NGUIText.rectWidth = 400;
                    NGUIText.rectHeight = 24;
                    NGUIText.finalSize = Mathf.RoundToInt(msgText.MyLabel.fontSize / NGUIText.pixelDensity);
                    NGUIText.finalSpacingX = msgText.MyLabel.spacingX;
                    NGUIText.finalLineHeight = msgText.MyLabel.fontSize + msgText.MyLabel.spacingY;

                    // The measured size plus 10 px of padding becomes the label size. A height
                    // over 30 means the text wrapped, so the label is anchored top-left and
                    // shifted left by half its width to stay centred. For example, 300×48 becomes
                    // 310×58 and sits at x = -155. Shorter text is centred at (0, 32).
                    Vector2 size = NGUIText.CalculatePrintedSize(popText) + new Vector2(10, 10);
                    (msgText.MyLabel).width = (int)size.x;
                    (msgText.MyLabel).height = (int)size.y;
                    if (size.y > 30)
                    {
                        msgText.MyLabel.pivot = UIWidget.Pivot.TopLeft;
                        msgText.LocalPosition = new Vector3(-size.x / 2, 32, 0);
                    }
                    else
                    {
                        msgText.MyLabel.pivot = UIWidget.Pivot.Center;
                        msgText.LocalPosition = new Vector3(0, 32, 0);
                    }
                }

                break;
            case PopFrameType.okCancelButton:
                mMessageObj["msg"].SetActive(true);
                msgCancel.SetActive(true);
                msgOk.SetActive(true);

                mItemIcon1.SetActive(false);
                mItemIcon2.SetActive(false);

                // Cancel and OK sit side by side, 115 px either side of centre.
                msgCancel.LocalPosition = new Vector3(-115, -90, 0);
                msgOk.LocalPosition = new Vector3(115, -90, 0);

                if (popText != null)
                {
                    popText = ChangeText(popText);
                    msgText.Text = popText;
                    msgText.MyLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
                    NGUIText.rectWidth = 400;
                    NGUIText.rectHeight = 24;
                    NGUIText.finalSize = Mathf.RoundToInt(msgText.MyLabel.fontSize / NGUIText.pixelDensity);
                    NGUIText.finalSpacingX = msgText.MyLabel.spacingX;
                    NGUIText.finalLineHeight = msgText.MyLabel.fontSize + msgText.MyLabel.spacingY;

                    Vector2 size = NGUIText.CalculatePrintedSize(popText) + new Vector2(10, 10);
                    (msgText.MyLabel).width = (int)size.x;
                    (msgText.MyLabel).height = (int)size.y;
                    if (size.y > 30)
                    {
                        msgText.MyLabel.pivot = UIWidget.Pivot.TopLeft;
                        msgText.LocalPosition = new Vector3(-size.x / 2, 32 , 0);
                    }
                    else
                    {
                        msgText.MyLabel.pivot = UIWidget.Pivot.Center;
                        msgText.LocalPosition = new Vector3(0, 32, 0);
                    }
                    // Icons are placed after the label is sized and positioned, because SetIcon
                    // measures from the label's final position.
                    SetIcon(popText);
                }
                break;
            case PopFrameType.tips:
                mMessageObj["tip"].SetActive(true);
                tipOk.SetActive(true);
                tipOk.LocalPosition = new Vector3(0, -90, 0);

                if (popText != null)
                {
                    tipText.MyLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
                    tipTitle.MyLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
                    char[] delimitér = { '$' };
                    // Text before a '$' becomes the title. Any split other than exactly two pieces
                    // shows only the first piece with an empty title; e.g. "a$b$c" shows "a".
                    string[] TipString = popText.Split(delimitér);
                    if (TipString.Length == 2)
                    {
                        tipTitle.Text = TipString[0];
                        tipText.Text = TipString[1];
                        NGUIText.rectWidth = 400;
                        NGUIText.rectHeight = 24;
                        // Tips derive the measuring size as fontSize / 0.8 rather than dividing by
                        // pixelDensity. A tall tip is anchored left and shifted left by half its
                        // width at y 0.
                        NGUIText.finalSize = Mathf.RoundToInt(tipText.MyLabel.fontSize / 0.8f);
                        NGUIText.finalSpacingX = tipText.MyLabel.spacingX;
                        NGUIText.finalLineHeight = tipText.MyLabel.fontSize + tipText.MyLabel.spacingY;

                        Vector2 size = NGUIText.CalculatePrintedSize(TipString[1]) + new Vector2(10, 10);
                        tipText.MyLabel.width = (int)size.x;
                        tipText.MyLabel.height = (int)size.y;
                        if (size.y > 30)
                        {
                            tipText.MyLabel.pivot = UIWidget.Pivot.Left;
                            tipText.LocalPosition = new Vector3(-size.x / 2, 0, 0);
                        }
                        else
                        {
                            tipText.MyLabel.pivot = UIWidget.Pivot.Center;
                            tipText.LocalPosition = Vector3.zero;
                        }
                    }
                    else
                    {
                        tipTitle.Text = string.Empty;
                        tipText.Text = TipString[0];
                        NGUIText.rectWidth = 400;
                        NGUIText.rectHeight = 24;
                        NGUIText.finalSize = Mathf.RoundToInt(tipText.MyLabel.fontSize / 0.8f);
                        NGUIText.finalSpacingX = tipText.MyLabel.spacingX;
                        NGUIText.finalLineHeight = tipText.MyLabel.fontSize + tipText.MyLabel.spacingY;

                        Vector2 size = NGUIText.CalculatePrintedSize(TipString[0]) + new Vector2(10, 10);
                        tipText.MyLabel.width = (int)size.x;
                        tipText.MyLabel.height = (int)size.y;
                        if (size.y > 30)
                        {
                            tipText.MyLabel.pivot = UIWidget.Pivot.Left;
                            tipText.LocalPosition = new Vector3(-size.x / 2, 0, 0);
                        }
                        else
                        {
                            tipText.MyLabel.pivot = UIWidget.Pivot.Center;
                            tipText.LocalPosition = Vector3.zero;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Null or empty text, or text already in the queue, is ignored, so the same message is never
    /// queued twice. This overload stores a parameterless callback that runs only on OK, and it
    /// calls Open whether or not the panel is already open.
    /// </summary>
    public void SetPopFrameText(string text, PopFrameType frameType = PopFrameType.singleOkButton, PopFrameCallBack callBack = null, bool CanFullCancel = true)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        foreach (var item in mPopList)
        {
            if (text == item.mText)
            {
                return;
            }
        }
        PopInfo data = new PopInfo();
        data.mCanFullCancel = CanFullCancel;
        data.mCallBack = callBack;
        data.mBtnCallBack = null;
        data.mText = text;
        data.mType = frameType;
        mPopList.Enqueue(data);
        Open();

    }
    public void SetPopFrameText(PopFrameType frameType, string text, ButtonClickCallBack callBack = null, bool CanFullCancel = true)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        foreach (var item in mPopList)
        {
            if (text == item.mText)
            {
                return;
            }
        }

        PopInfo data = new PopInfo();
        data.mCanFullCancel = CanFullCancel;
        data.mCallBack = null;
        data.mBtnCallBack = callBack;
        data.mText = text;
        data.mType = frameType;
        mPopList.Enqueue(data);

        // When the panel is already open, UpdatePanel re-renders the current head and replays the
        // tween; the new entry waits behind it.
        if (!IsOpen)
        {
            Open();
        }
        else
        {
            UpdatePanel();
        }
    }

    /// <summary>
    /// Unlike the other entry points, this rewrites the head entry in place when one exists,
    /// keeping its callbacks. The message at the front is replaced rather than queued behind, and
    /// m_bCanFullCancel takes the new value at once.
    /// </summary>
    public void SetPopFrameTips(string text, PopFrameType frameType = PopFrameType.singleOkButton, bool CanFullCancel = true)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        foreach (var item in mPopList)
        {
            if (text == item.mText)
            {
                return;
            }
        }

        m_bCanFullCancel = CanFullCancel;
        if (mPopList.Count > 0)
        {
            PopInfo tmp = mPopList.Peek();
            tmp.mText = text;
            tmp.mType = frameType;
            tmp.mCanFullCancel = CanFullCancel;
        }
        else
        {
            PopInfo data = new PopInfo();
            data.mCallBack = null;
            data.mBtnCallBack = null;
            data.mText = text;
            data.mType = frameType;
            data.mCanFullCancel = CanFullCancel;
            mPopList.Enqueue(data);
        }
        Open();

    }

    /// <summary>
    /// Each icon name that occurs exactly once (the split gives two pieces) is replaced by
    /// StringSpace. Its sprite goes to the next free icon slot, in Item_Icon_Name order; a name
    /// occurring twice stays in the text. Example: "Pay resource_diamond1 for resource_gold1" gives
    /// icon1 the diamond sprite and icon2 the gold one, plus two space runs. Icons only get sprites
    /// here; SetIcon shows them.
    /// </summary>
    private string ChangeText(string text)
    {
        int count = 0;
        for (int i = 0, max = Item_Icon_Name.Length; i < max; i++)
        {
            if (text.Contains(Item_Icon_Name[i]) && count < 2)
            {
                string[] cutStr = new string[] { Item_Icon_Name[i] };
                string[] strSplit = text.Split(cutStr, System.StringSplitOptions.None);
                if (strSplit != null && strSplit.Length == 2)
                {
                    text = strSplit[0] + StringSpace + strSplit[1];
                    if (count == 0)
                    {
                        mItemIcon1.SetSprite(Item_Icon_Name[i], false);
                    }
                    else if (count == 1)
                    {
                        mItemIcon2.SetSprite(Item_Icon_Name[i], false);
                    }
                    count++;
                }
            }
        }
        return text;
    }
    /// <summary>
    /// Works only when the text contains "%p". Every "%p" and every space run in the text,
    /// including those from ChangeText, becomes a split point. With at most three pieces, the label
    /// is rebuilt piece by piece, and each icon is placed where the printed text ends after the
    /// piece before it.
    /// </summary>
    private void SetIcon(string text)
    {
        text = text.Trim();
        if (!text.Contains("%p"))
        {
            return;
        }
        text = text.Replace("%p", StringSpace);
        int count = 0;
        string[] firstSplit = new string[] { StringSpace };
        string[] splits = text.Split(firstSplit, System.StringSplitOptions.None);

        NGUIText.spacingX = msgText.MyLabel.spacingX;
        NGUIText.spacingY = msgText.MyLabel.spacingY;
        msgText.Text = string.Empty;
        if (splits != null && splits.Length <= 3)
        {
            text = string.Empty;

            // With pieces a, b and c, icon1 is placed at the end of "a", icon2 at the end of a +
            // space + b, and c completes the label. With two pieces only icon1 is placed. With
            // more than three pieces the label stays empty, since it was cleared above.
            for (int j = 0, max1 = splits.Length; j < max1; j++)
            {

                text += splits[j];
                msgText.Text = text;
                if (count == 0)
                {
                    text += StringSpace;
                    Vector2 size = NGUIText.CalculateEndPosition(msgText.MyLabel.processedText);

                    mItemIcon1.SetActive(true);
                    mItemIcon1.MakePixelPerfect();
                    // x is the label's x plus the text end's x plus half the space run's length ×
                    // fontSize / 3, minus half the icon width, which centres the icon in the gap.
                    // For example, 8 spaces at font size 24 give 4 × 8 = 32 px past the text end.
                    // y moves down to the last printed line, raised 4 px.
                    mItemIcon1.LocalPosition = new Vector3(msgText.LocalPosition.x
                        + size.x + StringSpace.Length / 2f * msgText.MyLabel.fontSize / 3f - (mItemIcon1.MySprite).width / 2
                        , msgText.LocalPosition.y - size.y + 4);
                }
                else if (count == 1 && j < max1 - 1)
                {
                    text += StringSpace;
                    Vector2 size = NGUIText.CalculateEndPosition(msgText.MyLabel.processedText);

                    mItemIcon2.SetActive(true);
                    mItemIcon2.MakePixelPerfect();
                    mItemIcon2.LocalPosition = new Vector3(msgText.LocalPosition.x
                        + size.x + StringSpace.Length / 2f * msgText.MyLabel.fontSize / 3f - (mItemIcon2.MySprite).width / 2
                        , msgText.LocalPosition.y - size.y + 4);
                }
                count++;
            }
        }
    }

    /// <summary>
    /// Queues a text-less entry without opening the panel; its callback runs when an OK click
    /// dequeues it after the entries ahead of it. Because its type is None, setPopFrameShow hides
    /// every group when it is rendered.
    /// </summary>
    public void SetCallBack(PopFrameCallBack callBack = null)
    {
        PopInfo data = new PopInfo();
        data.mCallBack = callBack;
        data.mBtnCallBack = null;
        data.mText = null;
        data.mType = PopFrameType.None;
        mPopList.Enqueue(data);

    }

    /// <summary>
    /// The value passed to mBtnCallBack: clickOk and clickCancel come from the two buttons, None
    /// from the full-screen close.
    /// </summary>
    public enum ClickType
    {
        None = 0,
        clickOk = 1,
        clickCancel = 2,
    }
}
