/*
 * Shows the daily mission list over a blurred background and builds the mission cards one per
 * short timer step. UpdatePanel and RefreshMission start a build through CreateMissionList, which
 * sets m_bCreatCard. Update then creates the card at currentIndex and schedules
 * OnDelayCreatCallBack, which moves to the next slot and sets the flag again until six slots are
 * done. It then hands the cards and missionList to the MissionScorllView, which recycles them on
 * drag. Dragging stays off while cards are being built, and Close cancels any pending timer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionMediator : ResourceMediator
{
    // Widgets
	private CButton btn_back;
	private CButton btn_refresh;
	private CDynamicComponent missionDynamic;
	private CUITexture titleTexture;
	private CLabel lab_costDiamond;
	
	private CLabel lab_tip;
	private CUITexture tex_box;
	private CButton btn_explain;
	
	private MissionScorllView scrollView;
	private UIPanel mUIPanel;
	
	private List<MissionComponent> missionComponents = new List<MissionComponent>();
	private float m_Spacing = 24f;
    private float m_delayTime = 0.01f;
    /// <summary>
    /// MaxShowNum is used only by CreateMissionList, while MaxShowTargetNum decides how many cards
    /// Update and OnDelayCreatCallBack build; both are 6.
    /// </summary>
    private int MaxShowNum = 6;
    public int MaxShowTargetNum = 6;
	
	private int currentIndex = 0;
	
    private int m_maxTargetCount = 0;
    private bool m_bCreatFinished = false;
    /// <summary>
    /// Requests one card on the next Update; Update clears it before building, so each request
    /// creates at most one card.
    /// </summary>
    private bool m_bCreatCard = false;
    private bool m_bAwollGet = false;
	
    /// <summary>
    /// Handle of the pending create timer, where 0 means none was scheduled; it is removed before a
    /// new one is added and on close.
    /// </summary>
    private uint m_targetCreatIndex = 0;
    private int m_maxMissionCount = 0;
	private int m_centerIndex = 0;
	private List<MissionData> missionList = new List<MissionData>();
    public MissionMediator() : base("panel_ui_mission", false, true, new string[] { "component_mission" }) { }

    protected override void UpdatePanel()
    {
		// Tweens the panel to its screen-percentage position, and OnMoveFinished unlocks NGUI
		// input when the tween ends.
		Vector3 pos = new Vector3(xPercentage * Screen.width, yPercentage * Screen.height);
        StartTweenAnim(panel.ElementObj, pos, Vector3.one, AnimationCurveTool.CurveBaseType.LinerCurve, true, OnMoveFinished);

		base.UpdatePanel();
		// Springs the scroll panel to y = |dynamic component y × 2| − 90 − 24, so y −300 gives 600
		// − 114 = 486. The scroll view is then disabled so it cannot be dragged until
		// OnDelayCreatCallBack enables it after the last card.
		SpringPanel.Begin(scrollView.transform.gameObject, new Vector3(0f, Mathf.Abs(missionDynamic.ElementObj.transform.localPosition.y*2) - 90 - m_Spacing, 0f), 50f);
		scrollView.enabled = false;
		UITool.LoadIconTexture(titleTexture, "title_ration", eResType.Public, null, false);
		
		CreateImageEffect();
		CreateMissionList();
		// Shown price of a refresh, matching the 50 charged in OnClickRefresh.
		lab_costDiamond.Text = (50).ToString();
		
		// The reward box icon comes from item static data; if the item is not found the texture is
		// left unchanged.
		ItemContent itemcontent = HolderManager.m_ItemHolder.GetStaticInfo(43000018);
		if (itemcontent != null)
        {
			UITool.LoadIconTexture(tex_box, itemcontent.m_icon, eResType.ItemOrEquip, null, true);
		}
		UpdateMissionAward();
    }
	
	public void UpdateMissionAward()
	{
		// Shows the saved mission count over a fixed 10 inside text 3100003, so 7 gives "7/10".
		lab_tip.Text = Common.GetTextS(3100003, SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionNum + "/" + 10);
	}

    public void CreateImageEffect()
    {
		UnityEngine.Camera ui = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
		SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(ui, 1, 3, 0.25f), 8);  
	}
	
	private void OnMoveFinished()
    {
		// Called at tween end, from RefreshMission and from OnCloseFinished, so each of these
		// paths ends with NGUI events unlocked.
		SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);
	}
		
	protected override void AddEvent()
	{
        base.AddEvent();
		btn_back = this.panel.GetElementBase("(Button)back") as CButton;
		btn_back.SetClickDelegate(new ClickDelegate(this.OnCloseButton), 0u, false, false);
		missionDynamic = this.panel.GetElementBase("(DynamicComponent)missionlist") as CDynamicComponent;
		titleTexture = this.panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
		lab_costDiamond = this.panel.GetElementBase("(Label)diamondnum") as CLabel;
		btn_refresh = this.panel.GetElementBase("(Button)refresh") as CButton;
		btn_refresh.SetClickDelegate(new ClickDelegate(this.OnClickRefresh));
		btn_explain = this.panel.GetElementBase("(Button)explain") as CButton;
		btn_explain.SetClickDelegate(new ClickDelegate(this.OnClickExplain));
		
		lab_tip = this.panel.GetElementBase ("(Label)tip") as CLabel;
		tex_box = this.panel.GetElementBase ("(Texture)box") as CUITexture;
		
		// Panel height is the anchor camera's full-screen scale converted into the panel parent's
		// local space; it stays 0 when there is no AnchorCamera.
		GameObject root = this.panel.GetUIPanel.root.gameObject;
		float height = 0;
		AnchorCamera anchorCamera = root.transform.FindChild("UICamera").GetComponent<AnchorCamera> ();
        if(anchorCamera != null)
        {
		    Vector3 v = anchorCamera.GetFullScreenScale();
		    v = anchorCamera.WorldScaleToLoaclScale(panel.GetUIPanel.transform.parent, v);
		    height = v.y;
        }
		// Clip and grid offsets are set only when the scroll view component is first added, so a
		// reused one keeps its earlier setup. The clip is height − 90 tall and the grid sits at
		// −height/2 + 90, so height 720 gives a 630 clip and grid y −270.
		scrollView = missionDynamic.ElementObj.transform.parent.GetComponent<MissionScorllView>();
		if(scrollView == null)
		{
			scrollView = missionDynamic.ElementObj.transform.parent.gameObject.AddComponent<MissionScorllView>();
			scrollView.movement = UIScrollView.Movement.Vertical;
			scrollView.disableDragIfFits = true;
			scrollView.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;
			scrollView.DynamicComponent = missionDynamic.ElementObj.transform;
			mUIPanel = scrollView.transform.GetComponent<UIPanel>();
			mUIPanel.baseClipRegion = new Vector4(0f, 0f, 3000f, height - 90);
			mUIPanel.clipOffset = new Vector2(0, -44f);
			mUIPanel.clipSoftness = new Vector2(4, 10);
			missionDynamic.CDynamicUIGrid.transform.localPosition = new Vector3(0, -height / 2f + 90, 0);
		}
		
		Transform draggable = panel.ElementObj.transform.FindChild("center/dragtouch");
		if(draggable != null)
		{
			UIDragScrollView scroll = draggable.GetComponent<UIDragScrollView>();
			if(scroll != null)
			{
				scroll.scrollView = scrollView;
			}		
		}
	}

	
	protected override void ResetLabelLanguage()
	{
		base.ResetLabelLanguage();
			
		Common.SetStaticLabel(this.panel, "(Label)title", 3100001);
		
		if (btn_refresh != null)
        {
			btn_refresh.Text = Common.GetText(2000203);
		}
	}
	
	private void OnClickRefresh(CButton button)
	{
		// CheckDiamond decides whether 50 diamonds can be spent; on false nothing is charged or
		// refreshed.
		if (SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-50, this) == false)
		{
			return;
		}
		SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-50, true);
        //刷新任务
        SingletonObject<MissionManager>.GetInst().RefreshMissionEveryday();
	}
	
	private void OnClickExplain(CButton button)
	{
		SingletonObject<RuleMediator>.GetInst().SetRule(Common.GetText(3100002));	
	}

    public void RefreshMission()
    {
		this.OnMoveFinished();
		
		// Old cards and build state are cleared before the tween and build restart, so the new
		// list starts at index 0 with dragging off.
		missionDynamic.ClearItem();
		missionComponents.Clear();
        this.ReSetDelayCreate();
		Vector3 pos = new Vector3(xPercentage * Screen.width, yPercentage * Screen.height);
        StartTweenAnim(panel.ElementObj, pos, Vector3.one, AnimationCurveTool.CurveBaseType.LinerCurve, true, OnMoveFinished);
		base.UpdatePanel();
		SpringPanel.Begin(scrollView.transform.gameObject, new Vector3(0f, Mathf.Abs(missionDynamic.ElementObj.transform.localPosition.y*2) - 90 - m_Spacing, 0f), 50f);
		scrollView.enabled = false;
		
        this.CreateMissionList();
    }

    public void CreateMissionList()
    {
        // m_maxMissionCount counts the static mission table, while the cards come from the
        // avatar's saved list.
        Dictionary<int, MissionContent> missionDic = HolderManager.m_MissionHolder.GetDict();
        m_maxMissionCount = missionDic.Count;
        // 默认是已经排序好的 所以取前面6个显示
        missionList = SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList;
		
		// With m_centerIndex set to 0 the first branch is skipped and startIndex is 0, so a build
		// always begins at the first saved mission.
		m_centerIndex = 0;
        int startIndex = 0;
        if (m_centerIndex >= MaxShowNum - 1)
        {
            int n = m_maxMissionCount - 1 - m_centerIndex;
            if (n >= 3)
            {
                startIndex = m_centerIndex - (MaxShowNum - 3) + 1;
            }
            else if (n >= 2)
            {
                startIndex = m_centerIndex - (MaxShowNum - 2) + 1;
            }
            else if (n >= 1)
            {
                startIndex = m_centerIndex - (MaxShowNum - 1) + 1;
            }
            else
            {
                startIndex = m_centerIndex - MaxShowNum + 1;
            }
        }
        else
        {
            startIndex = 0;
        }
        List<int> indexList = new List<int>();
        int toIndex = startIndex + MaxShowNum;
        for (int i = startIndex; i < toIndex; i++)
        {
            indexList.Add(i);
        }
        currentIndex = startIndex;  
        if (m_maxMissionCount > MaxShowNum)
        {
            m_maxMissionCount = toIndex ;
        }
		m_bCreatCard = true;
    }

    public void ReSetDelayCreate()
    {
        m_bCreatCard = false;
        currentIndex = 0;
        m_maxTargetCount = 0;
        m_maxMissionCount = 0;
		m_bAwollGet = false;
		SetDragScrollViewEnable(m_bAwollGet);
    }

	public void SetDragScrollViewEnable(bool benable)
	{
		if(null != missionComponents)
		{
			for (int i = 0, imax = missionComponents.Count; i < imax; ++i)
			{
				missionComponents[i].SetDragScrollViewEnable(benable);
			}
		}
	}
    public override void Update()
    {
        base.Update();
        // A card is made only while currentIndex is below both MaxShowTargetNum and the saved list
        // length. With fewer missions the index still advances to the last slot, but no new cards
        // are made.
        if (this.m_bCreatCard)
        {
            this.m_bCreatCard = false;
			MissionComponent mission = null;
            if (currentIndex < this.MaxShowTargetNum && currentIndex < missionList.Count)
            {
				mission = new MissionComponent(this, this.panel,missionList[currentIndex]);
				mission.SetMissionInfo();
				missionComponents.Add(mission);
            }
			
			if (mission != null)
			{
				// Cards stack 145 units apart going down, so index 3 sits at y −435; this matches
				// the scroll view's mItemWidth.
				mission.GetTransform().localPosition = new Vector3(0, -145*currentIndex, 0);
			}

            if (m_targetCreatIndex != 0)
            {
                SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_targetCreatIndex);
            }
			

            // Schedules the next step after m_delayTime (0.01 s) and replaces any older pending
            // timer.
            m_targetCreatIndex = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(m_delayTime, this.OnDelayCreatCallBack, new object[]{});
        }
    }

    private void OnDelayCreatCallBack(params object[] args)
    {
        // The last slot (index 5) ends the build: dragging is enabled and the scroll view takes
        // the cards and data for recycling. Any other index moves on and requests the next card.
        // The grid is repositioned after every step.
        if (currentIndex == this.MaxShowTargetNum - 1)
        {
            if (m_targetCreatIndex != 0)
            {
                SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_targetCreatIndex);
            }
            m_bCreatFinished = true;
			scrollView.enabled = true;
			m_bAwollGet = true;
			SetDragScrollViewEnable(m_bAwollGet);
			scrollView.Init(missionComponents, missionList);
        }
        else
        {
            currentIndex = currentIndex + 1;
            m_bCreatCard = true;
        }
		missionDynamic.RepositionNow(true, false);
    }

	public override void Close(CButton source = null)
	{
		OnCloseFinished();
	}

    private void OnCloseFinished()
    {
		OnMoveFinished();
		
        if (m_targetCreatIndex != 0)
        {
            SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_targetCreatIndex);
        }
		SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null, false);
		missionDynamic.ClearItem();
		missionComponents.Clear();
        base.Close();
        this.ReSetDelayCreate();
    }
	
	public CDynamicComponent MissionDynamic
	{
		get
		{
			return missionDynamic;
		}
	}
	
	private void onCreatFinish(params object[] args)
	{
		CSprite sprite = args[0] as CSprite;
		if(sprite != null && sprite.EffectObj != null && sprite.EffectObj.EffectObj != null)
		{
			UIParticleRenderQuquq r = sprite.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
			if(r == null)
			{
				r = sprite.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
			}
			r.Depth = sprite.Depth + 1;
		}
	}
	
    private void OnCloseButton(CButton button)
    {
        if (button == null) return;
		this.Close();
        this.m_bCreatFinished = !this.m_bCreatFinished;
		SingletonObject<HomeMainMediator>.GetInst().Open();
    }
}
