/*
 * Wrapper of a "(Texture)" element: the NGUI texture widget, the texture and material it shows,
 * and tap and hold delegates for textures that act as buttons (item icons). UITool records here
 * which icon it loaded, so ResetTexture can hand it back.
 */
using UnityEngine;

public class CUITexture : CElementBase
{
    public delegate void TexturePressDelegate(CUITexture texture, bool pressed);

    private TextrueClickDelegate m_clickDelegate;
    private string m_iconName;
    private eResType m_iconType;

    public CUITexture(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
    }

    public UITexture MyTexture
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UITexture>() : null; }
    }

    protected override UIWidget Widget
    {
        get { return MyTexture; }
    }

    public Texture texture
    {
        get
        {
            UITexture tex = MyTexture;
            return tex != null ? tex.mainTexture : null;
        }
        set
        {
            UITexture tex = MyTexture;
            if (tex != null)
            {
                tex.mainTexture = value;
            }
        }
    }

    public Material Material
    {
        get
        {
            UITexture tex = MyTexture;
            return tex != null ? tex.material : null;
        }
        set
        {
            UITexture tex = MyTexture;
            if (tex != null)
            {
                tex.material = value;
            }
        }
    }

    public void SetAlpha(float alpha)
    {
        UITexture tex = MyTexture;
        if (tex != null)
        {
            tex.alpha = alpha;
        }
    }

    public void MakePixelPerfect()
    {
        UITexture tex = MyTexture;
        if (tex != null)
        {
            tex.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Notes the icon UITool put on this texture (see ResetTexture).
    /// </summary>
    internal void SetIcon(string iconName, eResType resType)
    {
        m_iconName = iconName;
        m_iconType = resType;
    }

    /// <summary>
    /// Empties the texture and returns the icon UITool loaded for it.
    /// </summary>
    public void ResetTexture()
    {
        texture = null;
        if (!string.IsNullOrEmpty(m_iconName))
        {
            UITool.ReleaseTexture(m_iconName, m_iconType);
            m_iconName = null;
        }
    }

    public void SetClickDelegate(TextrueClickDelegate clickDelegate)
    {
        m_clickDelegate = clickDelegate;
        HookEvent();
    }

    public void SetDurationPressDelegate(TexturePressDelegate pressDelegate)
    {
        SetDurationPress(pressDelegate == null ? null : (pressed => pressDelegate(this, pressed)));
        HookEvent();
    }

    public override void OnElementClick()
    {
        if (m_clickDelegate != null)
        {
            m_clickDelegate(this);
        }
    }
}
