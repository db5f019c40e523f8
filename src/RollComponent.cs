/*
 * Drives the dodge button on the battle skill bar with a fixed 20-second cooldown. The constructor
 * finds the button, shade, icon and countdown label by name and creates the timer. BindRoll then
 * sets the icon and marks the button ready. A click asks the avatar to handle a double click just
 * ahead of it, and starts the cooldown only if that succeeds. UpdateSkillState must be called
 * every frame to read the timer, switch between CoolDowning and CanFree, and redraw the shade and
 * the seconds label.
 */
using UnityEngine;
//柔术组件类

public class RollComponent
{
    private CButton skillButton;

    private CSprite CDShade;
    private CUITexture m_cutSkill_Icon;
    private CLabel cdCountDown;

    /// <summary>
    /// countDown is the full cooldown length used as the shade's denominator; remainTime is the
    /// seconds left, read from the timer.
    /// </summary>
    private float countDown;
    private int iCountDown;
    private float remainTime;

    private Timer timeControl;
  

    public SkillState skillState;

    public RollComponent(CPanel panel, SkillBarMediator mediator)
    {
        skillButton = panel.GetElementBase("(Button)roll", true) as CButton;
        skillButton.SetClickDelegate(OnSkillButton);

        CDShade = panel.GetElementBase("(Sprite)rollcd", true) as CSprite;
        CDShade.SetFillAmount(0f);

        m_cutSkill_Icon = panel.GetElementBase("(Texture)rollskillicon", true) as CUITexture;

        cdCountDown = panel.GetElementBase("(Label)rollcdtime", true) as CLabel;
        
        m_cutSkill_Icon.ElementObj.transform.localPosition = new Vector3(0, 0, 1.5f);
        timeControl = new Timer();
    }

    public void Show(bool bVisible)
    {
        skillButton.SetActive(bVisible);
        CDShade.SetActive(bVisible);
        m_cutSkill_Icon.SetActive(bVisible);
    }

    public bool IsActive()
    {
        return skillButton != null && skillButton.IsActive();
    }

    public void BindRoll()
    {
        //设置柔术图标

        SetSkillIcon("skillicon_lingminqianghua");
        // Time 0 with maximum 20 leaves the button ready and sets 20 seconds as the shade's full
        // length.
        SetCountDown(0, 20);
    }


    public void UpdateCDShade()
    {
        // e.g. 15 of 20 seconds left fills 0.75 of the shade; SetCDShade clamps the result to
        // 0..1.
        float percent = remainTime / countDown;
        SetCDShade(percent);
    }

    public void UpdateSkillState()
    {
        
        if (timeControl != null)
        {
            remainTime = timeControl.GetLeftTime();
            // After expiry this branch runs on every later frame, keeping the label blank, the
            // shade at 0 and the state CanFree.
            if (timeControl.IsExpired(false))
            {
                if (cdCountDown != null)
                {
                    cdCountDown.Text = string.Empty;
                }
                remainTime = 0;
                
                UpdateCDShade();
                SetSkillState(SkillState.CanFree);
            }
            else if (remainTime > 0)
            {
                if (skillState != SkillState.CoolDowning)
                {
                    SetSkillState(SkillState.CoolDowning);
                }
                UpdateCDShade();
            }
            if (remainTime > 0)
            {
                // Rounds up for display: 3.2 seconds left shows "4", and 0.4 shows "1".
                iCountDown = (int)remainTime + 1;
                if (iCountDown > 0 && cdCountDown != null)
                {
                    cdCountDown.Text = iCountDown.ToString();
                }
            }
        }
    }


    void SetSkillState(SkillState state)
    {
        skillState = state;  
    }


    public void SetCountDown(float time, float maxTime)
    {
        if (timeControl == null)
        {
            return;
        }
        // maxTime only scales the shade; time is what the timer counts down, and any nonzero time
        // blocks clicks until it expires.
        countDown = maxTime;
        timeControl.SetTimer(time);

        if (time == 0)
            SetSkillState(SkillState.CanFree);
        else
            SetSkillState(SkillState.CoolDowning);
    }

    public void SetCDShade(float fValue)
    {
        if (fValue < 0)
            fValue = 0;
        if (fValue > 1)
            fValue = 1;
        CDShade.SetFillAmount(fValue);
    }



    public void SetSkillIcon(string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            return;
        }
        if (m_cutSkill_Icon != null)
        {
            UITool.LoadShieldIcon(eResType.Skill, m_cutSkill_Icon, spriteName, eShieldHeadIconType.Round);
        }
    }

    public CButton GetSkillButton()
    {
        return skillButton;
    }

    /// <summary>
    /// 战斗柔术
    /// </summary>
    /// <param name="button"></param>
    void OnSkillButton(CButton button)
    {
        Avatar player = SingletonObject<Avatar>.GetInst();
        if (button == null)
        {
            return;
        }
        
        if (player.IsDead())
        {
            return;
        }

        if (player.IsNotCtrl())//黑屏后不能再点技能
        {
            return;
        }

        // Clicks during cooldown are only logged and ignored.
        if (skillState != SkillState.CanFree)
        {
            MyLog.Log("----------------------OnSkillButton---------------------" + button.ElementName + "   cd ing");
            return;
        }

        if (player.IsPauseMove)
            return;

		// The point passed is one unit ahead along the avatar's facing; the cooldown starts only
		// when HandelClick returns true, so a rejected dodge costs nothing.
		if (player.HandelClick(eMouseClick.OnDoubleClick, player.GetPosition() + player.GetTransform().forward))
        {
            this.SetCountDown(20, 20);
        }
    }
}
