/*
 * Shows a spinning loading indicator. Opening it from closed hides the circle and starts a 0.5
 * timer. Update reveals the circle once the timer expires, except after OpenNoSprite, and rotates
 * it every frame. UpdatePanel skips the base refresh during a battle that is not over.
 */
using UnityEngine;

public class LoadingCircleMediator : BaseMediator
{
    #region 成员变量

    private Transform loadingCircle;

    private Timer m_openTimer;

    #endregion 成员变量

    private CSprite m_circle;

    public LoadingCircleMediator()
        : base("panel_ui_loading_circle", null)
	{
    }

    protected override void AddEvent()
    {
        m_circle = panel.GetElementBase("(Sprite)circle", true) as CSprite;
        loadingCircle = m_circle.ElementObj.transform;

        m_openTimer = new Timer();
    }

    #region 刷新
	public override void Open(LoadUICallback callback)
    {
        if (IsOpen == false)
        {
            if (m_circle != null)
            {
                m_circle.SetActive(false);
            }
            if (m_openTimer != null)
            {
                m_openTimer.SetTimer(0.5f);
            }
        }
        
		base.Open(callback);
        // The flag is set after base.Open, so OpenNoSprite can clear it right after its own Open
        // call.
        m_bShowSprite = true;
    }

    private bool m_bShowSprite;
    public void OpenNoSprite()
    {
        this.Open(null);
        // Setting the flag false after Open means Update never reveals the circle for this open.
        m_bShowSprite = false;
    }
    public override void Close(CButton source = null)
    {
        base.Close(source);
        if (m_openTimer != null)
        {
            m_openTimer.Release();
        }
    }
    protected override void UpdatePanel()
    {
        // Skips the base refresh only while in battle with the game not over. Any other state
        // refreshes normally.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle && !SingletonObject<BattleScene>.GetInst().IsGameOver())
        {
            return;
        }
        base.UpdatePanel();
    }

    public override void Update()
    {
        base.Update();

		if (loadingCircle == null)
			return;

        // The timer is released after it fires, so the reveal runs once per open.
        if (m_openTimer != null && m_openTimer.IsExpired() && m_bShowSprite)
        {
            m_openTimer.Release();
            if (m_circle != null)
            {
                m_circle.SetActive(true);
            }
        }

		// Rotates z by -360 × deltaTime ÷ Common.TimeScale degrees per frame. With TimeScale 1,
		// that is one full turn per second.
		loadingCircle.Rotate( new Vector3(0, 0, -360) * Time.deltaTime / Common.TimeScale );
    }
    #endregion 刷新
}
