/*
 * Billboard screen that holds chat bubbles. AddChatBobble adds a bubble item and fills in its
 * text. It then sizes and offsets the background sprite around the label and attaches a
 * ChatBubbleControl, which animates the bubble and later removes it. The screen is opened if it is
 * closed. The method returns the new panel, or null when there is no dynamic component.
 */
using UnityEngine;

public class ChatBubbleMediator : BillboardMediator
{
    private Vector3 tranVector;

    public ChatBubbleMediator()
        : base("panel_ui_chat_case", "(DynamicComponent)chat_case", new string[] { "component_chatcase" })
    {

    }
    // 气泡冒泡
    public CPanel AddChatBobble(string text)
    {
        if (m_pDymComponent == null)
        {
            return null;
        }

        CPanel pannel = m_pDymComponent.AddItem("component_chatcase");
       
        CSprite sprite_left_chat = pannel.GetElementBase("(Sprite)left_chat") as CSprite;
        CLabel label_left_text = pannel.GetElementBase("(Label)left_text") as CLabel;
        label_left_text.Text = text;
        //将背景围绕主题进行显示
        sprite_left_chat.SetSpriteSize(label_left_text.CalculatePrintedSize()); 
        // The sprite sits at the label position moved left by setY and down by the printed height
        // plus setY. For example, a label at the origin with setY 5 and height 20 puts the sprite
        // at (-5, -25).
        sprite_left_chat.LocalPosition = label_left_text.LocalPosition + new Vector3(- label_left_text.setY, - label_left_text.CalculatePrintedSize().y - label_left_text.setY);

        ChatBubbleControl _ChatBubbleContol = pannel.ElementObj.GetComponent<ChatBubbleControl>();
        // An existing control on the item object is reused rather than duplicated.
        if(_ChatBubbleContol == null)
        {
            _ChatBubbleContol = pannel.ElementObj.AddComponent<ChatBubbleControl>();
        }

        _ChatBubbleContol.SetChatElement(label_left_text, sprite_left_chat, pannel, this);

        if (!IsOpen)
        {
            Open();
        }

        return pannel;
    }
 
}
