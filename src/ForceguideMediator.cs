/*
 * Forced tutorial overlay. Four box colliders on one child object cover the whole screen except a
 * rectangle, so touches reach only the highlighted area, and a tip label explains the step. Hole
 * positions arrive in screen pixels and are converted to a 768-high design space centred on the
 * screen. Opening the overlay also closes the pause screen.
 */
using UnityEngine;

/// <summary>
/// 强制新手引导界面
/// </summary>
public class ForceguideMediator : BaseMediator
{
    private CLabel lab_tip;

    private BoxCollider[] m_boxColliders = new BoxCollider[4];           //将当前UI挡住的碰撞器

    public ForceguideMediator()
        : base("panel_ui_forceguide")
    { }

    protected override void AddEvent()
    {
        base.AddEvent();

        GameObject pGo = panel.FindChild("BoxCollider");
        for (int i = 0; i < 4; i++)
        {
            // All four colliders sit on the same GameObject. Their centres and sizes are set later
            // by OpenBoxCollider, in the order left, right, top, bottom.
            m_boxColliders[i] = pGo.AddComponent<BoxCollider>();
        }

        lab_tip = panel.GetElementBase("(Label)info", true) as CLabel;
    }

    /// <summary>
    /// screenPos is the hole's centre in screen pixels, while width and height are in design units.
    /// The work runs in the Open callback so the colliders from AddEvent exist.
    /// </summary>
    public void OpenBoxCollider(Vector3 screenPos, int width, int height, string tip)
    {
        Open(() =>
        {
            // The scale factor is screen height / 768, and the origin moves to the screen centre.
            // On a 1920×1080 screen the ratio is 1.40625, so the design size is about 1365.3×768,
            // and a point at (960,540) maps to (0,0).
            float fScreenRatio = UnityEngine.Screen.height / 768.0f;
            float fScale = fScreenRatio;
            float fX = (screenPos.x - Screen.width / 2.0f) / fScale;
            float fY = (screenPos.y - Screen.height / 2.0f) / fScreenRatio;

            float fLeft = fX - width * 0.5f;
            float fRight = fX + width * 0.5f;

            float fTop = fY + height * 0.5f;
            float fBottom = fY - height * 0.5f;

            float fDesignWidth = Screen.width / fScale;
            float fDesignHeight = Screen.height / fScreenRatio;

            // The left strip runs from the left edge (−W/2) to fLeft. With W = 1365.3 and a
            // 200-wide hole at the centre, fLeft is −100, the size is 582.7 and the centre is
            // −391.3.
            Vector3 center = new Vector3((fLeft + fDesignWidth * 0.5f) * 0.5f - fDesignWidth * 0.5f, 0.0f, 0.0f);
            Vector3 size = new Vector3(fLeft + fDesignWidth * 0.5f, fDesignHeight, 1.0f);

            m_boxColliders[0].center = center;
            m_boxColliders[0].size = size;

            // The right strip runs from fRight to the right edge, W/2.
            center = new Vector3((fDesignWidth * 0.5f + fRight) * 0.5f, 0.0f, 0.0f);
            size = new Vector3(fDesignWidth * 0.5f - fRight, fDesignHeight, 1.0f);

            m_boxColliders[1].center = center;
            m_boxColliders[1].size = size;

            // The top strip is full width, from fTop up to H/2. Only the side strips are limited
            // in x.
            center = new Vector3(0.0f, fDesignHeight * 0.5f - (fDesignHeight * 0.5f - fTop) * 0.5f, 0.0f);
            size = new Vector3(fDesignWidth, fDesignHeight * 0.5f - fTop, 1.0f);

            m_boxColliders[2].center = center;
            m_boxColliders[2].size = size;


            // The bottom strip is full width, from −H/2 up to fBottom.
            center = new Vector3(0.0f, (fDesignHeight * 0.5f + fBottom) * 0.5f - fDesignHeight * 0.5f, 0.0f);
            size = new Vector3(fDesignWidth, fDesignHeight * 0.5f + fBottom, 1.0f);

            m_boxColliders[3].center = center;
            m_boxColliders[3].size = size;

            lab_tip.Text = tip;
        });
    }

    /// <summary>
    /// Showing the guide closes the pause screen so it cannot cover the highlighted area.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        PauseGameMediator mediator = SingletonObject<PauseGameMediator>.GetInst();
        mediator.Close();
    }

    /// <summary>
    /// The colliders keep their last sizes until the next OpenBoxCollider.
    /// </summary>
    public void CloseBoxCollider()
    {
        Close();
    }
}
