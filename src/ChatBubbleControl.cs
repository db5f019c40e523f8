/*
 * Animates the life of one chat bubble attached to its item panel. SetChatElement must be called
 * first. It stores the label, background sprite, panel and owning mediator, then starts the show
 * phase: the label fades in while the sprite grows from zero to the text size plus padding. When
 * the fade-in ends, the hide phase fades the label out and shrinks the sprite back to zero. When
 * the fade-out ends, the bubble asks the mediator to remove its panel. SetChatText only replaces
 * the text and does not resize the bubble.
 */
using UnityEngine;
public class ChatBubbleControl : MonoBehaviour {


    private CLabel chatLabel;
    private CSprite chatSpri;
    private UITweenControl<TweenAlpha> chatAlpha;
    private UITweenControl<TweenWidth> chatWidht;
    private UITweenControl<TweenHeight> chatHieght;
    private ChatBubbleMediator chatBobble;
    private CPanel panel;

    /// <summary>
    /// First holds the label's printed size as the grow target, later the sprite's current size as
    /// the shrink start.
    /// </summary>
    private Vector2 textSize = new Vector2();
    void Start()
    {
        
    }


    void Update()
    {
        
    }
    /// <summary>
    /// 气泡聊天的信息 在这里修改
    /// </summary>
    /// <param name="text"></param>
    public void SetChatText(string text)
    {
        // chatLabel is only assigned in SetChatElement, which must have run before this.
        chatLabel.Text = text;
    }

    /// <summary>
    /// 必要的组件添加
    /// </summary>
    /// <param name="label"></param>
    /// <param name="sprite"></param>
    /// <param name="panel"></param>
    /// <param name="chat"></param>
    public void SetChatElement(CLabel label,CSprite sprite,CPanel panel,ChatBubbleMediator chat)
    {
        this.chatLabel = label;
        this.chatSpri = sprite;
        this.chatBobble = chat;
        this.panel = panel;

        Addtweener();
    }

    /// <summary>
    /// 添加缓动
    /// </summary>
    void Addtweener()
    {
        // Alpha is zeroed before the fade-in starts, so the label stays invisible until the tween
        // takes over.
        Color color = chatLabel.GetColor();
        color.a = 0;
        chatLabel.SetColor(color);

        //设置tween相关参数
        chatAlpha = chatLabel.GetTweenAlpha();
        chatAlpha.Begin(chatLabel.ElementObj, 0, 1, 0.8f, 0.2f, AnimationCurveTool.CurveBaseType.AddCurve, UITweener.Method.Linear, UITweener.Style.Once, 0, null);
        // The fade-in's finish handler starts the hide phase.
        chatAlpha.SetFinishDelegate(OnLabelAlphaFinisht);

        textSize = chatLabel.CalculatePrintedSize();
        // The sprite starts at zero size so both grow tweens start from nothing.
        chatSpri.SetSpriteSize(Vector2.zero);
        chatWidht = chatSpri.GetTweenWidth();
        // The bubble target is the text size plus padding; a 100 by 20 text gives a sprite of 135
        // by 32.
        chatWidht.Begin(chatSpri.ElementObj, 0, textSize.x + 35, 0.8f, 0, AnimationCurveTool.CurveBaseType.VariableCurve, UITweener.Method.Linear, UITweener.Style.Once, 0, null);
        chatHieght = chatSpri.GetTweenHeight();
        chatHieght.Begin(chatSpri.ElementObj, 0, textSize.y + 12, 0.8f, 0, AnimationCurveTool.CurveBaseType.VariableCurve, UITweener.Method.Linear, UITweener.Style.Once, 0, null);
    }


    void OnLabelAlphaFinisht()
    {
        // Show-phase handlers are cleared first, because the same alpha tween object is restarted
        // below for the fade-out.
        RemoveDelegate();
        chatAlpha.Begin(chatLabel.ElementObj, 1, 0, 0.8f, 4.8f, AnimationCurveTool.CurveBaseType.AddCurve, UITweener.Method.Linear, UITweener.Style.Once, 0, null);
        chatLabel.GetTweenAlpha().SetFinishDelegate(OnLableHideFinish);

        // The shrink starts from the sprite's actual size rather than a recomputed text size, so
        // it continues from where the grow ended.
        textSize = chatSpri.GetSpriteSize();
        chatSpri.GetTweenWidth().Begin(chatSpri.ElementObj, textSize.x, 0, 0.8f, 5, AnimationCurveTool.CurveBaseType.VariableCurve, UITweener.Method.Linear, UITweener.Style.Once, 0, null);
        chatSpri.GetTweenHeight().Begin(chatSpri.ElementObj, textSize.y, 0, 0.8f, 5, AnimationCurveTool.CurveBaseType.VariableCurve, UITweener.Method.Linear, UITweener.Style.Once, 0, null);
    } 

    void OnLableHideFinish()
    {
        RemoveBubble();
    }

    void RemoveBubble()
    {
        // Without a mediator the panel is not removed, but the tween handlers are still cleared.
        if(chatBobble != null)
        {
            chatBobble.RemoveItem(panel);
        }
        RemoveDelegate();
    }

    void RemoveDelegate()
    {
        chatAlpha.RemoveEventDelegate();
        chatWidht.RemoveEventDelegate();
        chatHieght.RemoveEventDelegate();
    }
}
