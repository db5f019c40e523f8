/*
 * Plays a queued notice for each newly unlocked feature, one at a time. SetOpen appends an ID and
 * opens the panel. UpdatePanel and Update start the tween for the head of the queue whenever the
 * previous notice has completed, and Update closes the panel once the queue is empty. Each notice
 * scales in and then fades its labels and background; if the feature has an icon, the icon flies
 * to the matching home button, which stays hidden until it arrives. The completion callbacks
 * remove the current ID and set m_bCompleted, which hands control back to Update.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * 开启界面
 * */
public class SystemOpenMediator : BaseMediator
{
    private CSprite spr_icon = null;
    private CLabel lab_name1 = null;
    private CLabel lab_name2 = null;
    private CSprite spr_bg = null;
    private int m_currID=0;
    private CElementBase m_currElementBase = null;
    /// <summary>
    /// True while no notice is playing: StartTween clears it and OnAlphaCompleted or
    /// OnPositionCompleted sets it again.
    /// </summary>
    private bool m_bCompleted = false;
    private GameObject tweenObj = null;

    /// <summary>
    /// Queue of feature IDs; duplicates are allowed, and Remove drops only the first match.
    /// </summary>
    private List<int> m_openList = new List<int>();

    public SystemOpenMediator()
        : base("panel_ui_systemopen")
    {
        
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        spr_icon = panel.GetElementBase("(Sprite)icon",true) as CSprite;
        lab_name1 = panel.GetElementBase("(Label)open1",true) as CLabel;
        lab_name2 = panel.GetElementBase("(Label)open2",true) as CLabel;
        spr_bg = panel.GetElementBase("(Sprite)background",true) as CSprite;
        tweenObj = panel.FindChild("center/tween");
    }

    public void SetOpen(int openID)
    {
        m_openList.Add(openID);
        // Opens the panel only when it is closed; if it is already open, the new ID waits in the
        // queue.
        if (!IsOpen)
        {
            Open();
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();    
        m_bCompleted = true;
        if (m_openList.Count > 0)
        {
            // Starts the head of the queue at once instead of waiting for the next Update.
            m_currID = m_openList[0];
            StartTween(m_currID);
        }
    }

    public override void Update()
    {
        base.Update();
        // An empty queue closes the panel; a non-empty one starts the next notice only after the
        // current one has completed.
        if (m_openList.Count > 0)
        {
            if (m_bCompleted)
            {
                m_currID = m_openList[0];
                StartTween(m_currID);
            }
        }
        else
        {
            Close();
        }
    }

    private void StartTween(int openID)
    {
        // Stops Update from restarting the tween every frame until a completion callback fires.
        m_bCompleted = false;
        // Alphas are reset because the previous notice faded them to 0.
        lab_name1.SetAlpha = 1.0f;
        lab_name2.SetAlpha = 1.0f;
        spr_bg.SetAlpha(1.0f);
        spr_icon.SetAlpha(1.0f);
        // Cleared so a feature with no home button doesn't act on the previous feature's button.
        m_currElementBase = null;
        spr_bg.ReleaceParticle();
        spr_bg.CreateParticle(10003803, LoadEffectCompleted, spr_bg);

        SingletonObject<CMusicManager>.GetInst().CreateUISound((uint)eGeneralUISound.HomeUnLockFunction);

        OpenContent openContent = HolderManager.m_OpenHolder.GetStaticInfo(m_currID);
        if (null != openContent)
        {
            // A HomeButton of "0" means there is no home button; otherwise that button is hidden
            // until the icon lands on it.
            if (!openContent.HomeButton.Equals("0"))
            {
                m_currElementBase = SingletonObject<HomeMainMediator>.GetInst().GetButton(openContent.HomeButton);
                if (null != m_currElementBase)
                {
                    m_currElementBase.SetActive(false);
                }
            }
            // An Icon of "0" means a text-only notice, shown in lab_name2 with the icon hidden;
            // otherwise the icon is shown beside lab_name1.
            if (openContent.Icon.Equals("0"))
            {
                spr_icon.SetActive(false);
                lab_name2.Text = "[22ff22]" + Common.GetText(openContent.Name) + "[-] " + Common.GetText(9000012);
                lab_name1.Text = string.Empty;
            }
            else
            {
                spr_icon.SetActive(true);
                if (openContent.Size.Count >= 2)
                {
                    spr_icon.SetSpriteSize(new Vector2(openContent.Size[0], openContent.Size[1]));
                }
                spr_icon.spriteName = openContent.Icon;
                // Placed under the tween object so it scales with the notice; OnScaleFinished
                // moves it back under the panel before it flies.
                spr_icon.ElementObj.transform.parent = tweenObj.transform;
                spr_icon.ElementObj.transform.localPosition = new Vector3(-102.94f, -4.84f, 0);
                spr_icon.ElementObj.transform.localScale = Vector3.one;
                lab_name1.Text = "[22ff22]" + Common.GetText(openContent.Name) + "[-] " + Common.GetText(9000012);
                lab_name2.Text = string.Empty;
            }
        }

        // Scales from 1.5 down to 1 over half a second, then OnScaleFinished starts the fades.
        TweenScale tween = TweenScale.Begin(tweenObj, 0.5f, Vector3.one);
        tween.from = 1.5f * Vector3.one;
        tween.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        tween.method = UITweener.Method.EaseOut;
        EventDelegate.Add(tween.onFinished, OnScaleFinished);
    }

    private void LoadEffectCompleted(params object[] args)
    {
        CSprite sprite = args[0] as CSprite;
        if (null != sprite && null != sprite.EffectObj && null != sprite.EffectObj.EffectObj)
        {
            UIParticleRenderQuquq parTenderQuquq = sprite.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (null == parTenderQuquq)
            {
                parTenderQuquq = sprite.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            // Puts the particle one depth above the background sprite so it draws on top.
            parTenderQuquq.Depth = sprite.Depth+1;
            parTenderQuquq.enabled = true;
        }
    }

    private void OnScaleFinished()
    {
        // Each fade runs from 1 to 0 over two seconds.
        TweenAlpha tweenAlpha = TweenAlpha.Begin(lab_name1.ElementObj, 2,0f);
        tweenAlpha.from = 1.0f;
        tweenAlpha.method = UITweener.Method.Linear;

        tweenAlpha = TweenAlpha.Begin(lab_name2.ElementObj, 2, 0f);
        tweenAlpha.from = 1.0f;
        tweenAlpha.method = UITweener.Method.Linear;
        
        tweenAlpha = TweenAlpha.Begin(spr_bg.ElementObj, 2, 0f);
        tweenAlpha.from = 1.0f;
        tweenAlpha.method = UITweener.Method.Linear;

        OpenContent openContent = HolderManager.m_OpenHolder.GetStaticInfo(m_currID);
        if (null != openContent)
        {
            // A text-only notice completes when the background fade ends, because only the last
            // tween assigned gets the callback; an icon notice completes when the icon's flight
            // ends.
            if (openContent.Icon.Equals("0"))
            {
                EventDelegate.Add(tweenAlpha.onFinished, OnAlphaCompleted);
            }
            else
            {
                spr_icon.ElementObj.transform.parent = panel.ElementObj.transform;
                bool bFlying = false;
                if (null != m_currElementBase)
                {
                    GameObject cameraObj = GameObject.Find("UIRoot(2D)(1)/UICamera");
                    if (null != cameraObj)
                    {
                        Camera mCamera = cameraObj.GetComponent<Camera>();
                        if (null != mCamera)
                        {
                            Vector3 vec3 = CalculatePosition(mCamera, m_currElementBase);
                            TweenPosition tweenPosition = TweenPosition.Begin(spr_icon.ElementObj, 2f, vec3);
                            tweenPosition.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
                            tweenPosition.method = UITweener.Method.EaseIn;

                            EventDelegate.Add(tweenPosition.onFinished, OnPositionCompleted);
                            bFlying = true;
                        
                        }
                    }
                }
                if (!bFlying)
                {
                    EventDelegate.Add(tweenAlpha.onFinished, OnAlphaCompleted);
                }
            }
        }
    }

    private Vector3 CalculatePosition(Camera mCamera, CElementBase mElement)
    {

        // Converts the button's world position into a point relative to a 1024 by 768 layout
        // centred on 0,0: a button at the screen centre gives (0,0), and one at the right edge
        // gives x 512 before scaling. x is then divided by the UI scale and multiplied by screen
        // width over 1024, while y is left unscaled.
        Vector3 vec3 = mCamera.WorldToScreenPoint(mElement.ElementObj.transform.position);
        float x = vec3.x / Screen.width;
        float y = vec3.y / Screen.height;
        Vector3 v3 = new Vector2(x * 1024.0f, y * 768.0f);
        float xx = v3.x - 512.0f;
        float yy = v3.y - 384.0f;

        float screenScale = SingletonObject<UIManager>.GetInst().GetUIScale();
        xx = xx / screenScale * (Screen.width / 1024.0f);

        return new Vector3(xx, yy, 0);

    }

    private void OnAlphaCompleted()
    {
        m_bCompleted = true;
        // Removes the first matching ID, which is the head, since m_currID was taken from index 0.
        m_openList.Remove(m_currID);
        if (null != m_currElementBase)
        {
            m_currElementBase.SetActive(true);
        }
    }

    private void OnPositionCompleted()
    {
        m_bCompleted = true;
        m_openList.Remove(m_currID);
        if (null != m_currElementBase)
        {
            // Shows the home button again now that the icon has reached it.
            m_currElementBase.SetActive(true);
        }
    }
}
