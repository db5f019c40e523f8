/*
 * Runs the hero selection screen: it loads a 3D UI scene, plays an opening animation, then shows
 * one hero at a time with its stats, talent, skills, global skill and lock state. Open seeds the
 * current hero ID and loads the scene. LoadSceneCallBack finds the scene objects and opens the
 * panel. The panel callback starts StartEffect, whose rotation tween finishing calls
 * OnStartEffectFinished, and that is where the hero is first built. All handlers share
 * m_curSelectRole. CheckLocked either shows the unlock controls or records the hero as unlocked in
 * AvatarDataManager. Leaving by the enter or back button always ends with ReleaseUIScene, which
 * tears down what LoadSceneCallBack set up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelectRoleMediator : ResourceMediator {

	/// <summary>
	/// The UI elements below are looked up in AddEvent; several later methods null-check them
	/// before use.
	/// </summary>
	private CButton btn_back;
	private CButton btn_enterGame;
	private CButton btn_pay;
	private CButton btn_left;
	private CButton btn_right;
	private CButton btn_tianfu;
	/// <summary>
	/// btn_skills and tex_skills are filled in parallel in AddEvent, so index i of each belongs to
	/// the same skill slot.
	/// </summary>
	private CButton[] btn_skills;
	private CButton btn_strength;
	private CButton btn_agility;
	private CButton btn_intelligence;
	private CButton btn_lock;
	private CButton btn_heroGift;
	
	private CLabel lab_name;
	private CLabel lab_level;
	private CLabel lab_describe;
	private CLabel lab_strength_key;
	private CLabel lab_agility_key;
	private CLabel lab_intelligence_key;
	private CLabel lab_strength_value;
	private CLabel lab_agility_value;
	private CLabel lab_intelligence_value;
	private CLabel lab_lock;
	private CLabel lab_costNum;

	private CUITexture tex_tianfu;
	private CUITexture[] tex_skills;
	private CUITexture tex_skillbg;
	private CLabel lab_globalSkill;

	/// <summary>
	/// Holds the hero model currently on the stage, or null when none is loaded; CreateAvatar
	/// reuses or replaces it and ReleaseAvatar clears it.
	/// </summary>
	private AvatarLoading avatarLoad;

	/// <summary>
	/// These scene children stay null until LoadSceneCallBack finds them; lockObj, unlockObj and
	/// costObj are set in AddEvent instead.
	/// </summary>
	private GameObject cubeObject;
	private GameObject stageObject;
	private GameObject stageObject2;
	private GameObject cameraObject;
	private GameObject lockObj;
	private GameObject unlockObj;
	private GameObject costObj;

	private CSound mCSound;
	private TweenPosition twPosition;
	private TweenScale twScale;
	private TweenRotation twRotation;

	private CObject m_ParticleObj;
	private ParticleContent particleInfo = null;

	private CObject m_smokerParticle;
	private ParticleContent particleSmokerInfo = null;

	private Color quadFColor = new Color (0, 0, 0, 0.0f);
	private Color quadToColor = new Color (0, 0, 0, 0.2f/0.85f);

	/// <summary>
	/// The cube's resting pose, applied in LoadSceneCallBack before StartEffect tweens the cube
	/// from its own start values.
	/// </summary>
	private Vector3 startPosition = new Vector3(-1.967904f,-0.0639801f,7.80528f);
	private Vector3 startRotation = new Vector3(0,48.45506f,0);

	private UnityEngine.Camera camera;
	/// <summary>
	/// Four effect children under the cube; after the opening animation only index 2 is left
	/// active.
	/// </summary>
	private GameObject[] hezitexiao;

	private Animation animationControl;
	private TweenAlpha twAlpha;
	private UIPanel rightPanel;
	/// <summary>
	/// The right panel slides from local x 1000 to x 255 in StartEffect.
	/// </summary>
	private Vector3 rightFromPosition = new Vector3(1000,0,0);
	private Vector3 rightToPosition = new Vector3(255,0,0);

	/// <summary>
	/// Hero ID being shown; the arrow buttons keep it between 10101 and 10115, and Open seeds it
	/// from the saved last choice, or 10101 when that is 0.
	/// </summary>
	private int m_curSelectRole = 0;
	/// <summary>
	/// PlayerPrefs key for the hero gift popup; OnStartEffectFinished only writes it on the first
	/// qualifying visit, so the popup opens automatically only on later visits.
	/// </summary>
	private string HeroGiftPopup = "HeroGiftPopUp";


	public SelectRoleMediator() : base("panel_ui_selectrole",false,true,null){

	}

	/// <summary>
	/// Each lookup uses "as", and most results are used straight away, so the panel must contain
	/// every element under these "(Type)name" keys with the matching type.
	/// </summary>
	override protected void AddEvent() {
		base.AddEvent ();

		btn_back = panel.GetElementBase("(Button)back") as CButton;
		btn_back.SetClickDelegate(OnBackClick);

		btn_enterGame = panel.GetElementBase("(Button)ok") as CButton;
		btn_enterGame.SetClickDelegate(OnEnterClick);

		btn_pay = panel.GetElementBase("(Button)diamondresouce") as CButton;

		btn_left = panel.GetElementBase("(Button)last") as CButton;
		btn_left.SetClickDelegate(OnLeftClick);

		btn_right = panel.GetElementBase("(Button)next") as CButton;
		btn_right.SetClickDelegate(OnRightClick);

		btn_tianfu = panel.GetElementBase("(Button)tianfu") as CButton;
		// The talent, stat and skill buttons all use duration-press delegates, which receive true
		// on press and false on release; their handlers open a tip on press and close it on
		// release.
		btn_tianfu.SetDurationPressDelegate(OnTianfuPress);
		btn_tianfu.IntervalTime = 10000.0f;
		btn_tianfu.PressTime = 0.2f;

		btn_strength = panel.GetElementBase("(Button)strength") as CButton;
		btn_strength.SetDurationPressDelegate(OnStrengthPress);
		btn_strength.IntervalTime = 10000.0f;
		btn_strength.PressTime = 0.2f;

		btn_agility = panel.GetElementBase("(Button)agility") as CButton;
		btn_agility.SetDurationPressDelegate(OnAgilityPress);
		btn_agility.IntervalTime = 10000.0f;
		btn_agility.PressTime = 0.2f;

		btn_intelligence = panel.GetElementBase("(Button)intelligence") as CButton;
		btn_intelligence.SetDurationPressDelegate(OnIntelligencePress);
		btn_intelligence.IntervalTime = 10000.0f;
		btn_intelligence.PressTime = 0.2f;

		btn_lock = panel.GetElementBase("(Button)lock") as CButton;
		btn_lock.SetClickDelegate(OnClickLock);

		lab_name = panel.GetElementBase("(Label)name") as CLabel;
		lab_level = panel.GetElementBase("(Label)job") as CLabel;
		lab_describe = panel.GetElementBase("(Label)describe") as CLabel;

		lab_strength_key = panel.GetElementBase("(Label)strength") as CLabel;
		lab_agility_key = panel.GetElementBase("(Label)agility") as CLabel;
		lab_intelligence_key = panel.GetElementBase("(Label)intelligence") as CLabel;

		lab_strength_value = panel.GetElementBase("(Label)strengthvalue") as CLabel;
		lab_agility_value = panel.GetElementBase("(Label)agilityvalue") as CLabel;
		lab_intelligence_value = panel.GetElementBase("(Label)intelligencevalue") as CLabel;

		lab_lock = panel.GetElementBase("(Label)lockcondition") as CLabel;
		lab_costNum = panel.GetElementBase("(Label)costnum") as CLabel;
		// These are the parent objects of the cost label, lock button and enter button, so
		// toggling them shows or hides each whole group; rightPanel is the UIPanel above the lock
		// group and is faded and slid as one unit.
		costObj = lab_costNum.ElementObj.transform.parent.gameObject;
		lockObj = btn_lock.ElementObj.transform.parent.gameObject;
		unlockObj = btn_enterGame.ElementObj.transform.parent.gameObject;
		rightPanel = lockObj.transform.parent.GetComponent<UIPanel> ();

		tex_tianfu = panel.GetElementBase("(Texture)tianfu") as CUITexture;

		tex_skills = new CUITexture[3];
		btn_skills = new CButton[3];
		// Builds the keys "(Texture)skill1" to "(Texture)skill3" and the matching button keys.
		for (int i = 0; i < 3; i++) {
			tex_skills[i] = panel.GetElementBase("(Texture)skill" + (i+1).ToString()) as CUITexture;
			btn_skills[i] = panel.GetElementBase("(Button)skill" + (i+1).ToString()) as CButton;
			btn_skills[i].SetDurationPressDelegate(OnSkillPress);
			btn_skills[i].IntervalTime = 10000.0f;
			btn_skills[i].PressTime = 0.2f;
		}

		tex_skillbg = panel.GetElementBase("(Texture)skillbg") as CUITexture;
		lab_globalSkill = panel.GetElementBase("(Label)globalskill") as CLabel;

		btn_heroGift = panel.GetElementBase("(Button)herogift") as CButton;
		btn_heroGift.SetClickDelegate (OnClickHeroGift);
	}

	/// <summary>
	/// Opens the gift popup and then hooks BuyCallback, so a purchase made there hides the gift
	/// button on this screen.
	/// </summary>
	void OnClickHeroGift(CButton button)
	{
		SingletonObject<HeroGiftMediator>.GetInst ().Open ();
		SingletonObject<HeroGiftMediator>.GetInst ().BuyCallback = BuyCallback;
	}

	void BuyCallback()
	{
		btn_heroGift.SetActive (false);
	}


	/// <summary>
	/// Shows or hides the navigation and hero labels as a group. The gift button is only ever
	/// hidden here; only OnStartEffectFinished shows it.
	/// </summary>
	public void SetSomebtnActive(bool bActive)
	{
		if (btn_pay != null) {
			btn_pay.SetActive (bActive);
		}

		if (btn_left != null) {
			btn_left.SetActive (bActive);
		}

		if (btn_right != null) {
			btn_right.SetActive (bActive);
		}

		if (btn_back != null) {
			btn_back.SetActive (bActive);
		}

		if (lab_name != null) {
			lab_name.SetActive (bActive);
		}

		if (lab_level != null) {
			lab_level.SetActive (bActive);
		}

		if (tex_skillbg != null) {
			tex_skillbg.SetActive (bActive);
		}

		if (lab_globalSkill != null) {
			lab_globalSkill.SetActive (bActive);
		}

		if (!bActive && btn_heroGift != null) {
			btn_heroGift.SetActive (bActive);
		}
	}

	/// <summary>
	/// Fills the fixed labels from text IDs on each language reset; the three stat name labels are
	/// set through their cached references and skipped when missing.
	/// </summary>
	override protected void ResetLabelLanguage()
	{
		base.ResetLabelLanguage ();
		Common.SetStaticLabel (panel,"(Label)ok",2000011);
		Common.SetStaticLabel (panel,"(Label)tianfu",2000012);
		Common.SetStaticLabel (panel,"(Label)cost",2000008);
		Common.SetStaticLabel (panel,"(Label)tips",9000021);
		Common.SetStaticLabel (panel,"(Label)herogift",4900020);

		if (lab_strength_key != null) {
			lab_strength_key.Text = Common.GetText(2000013);
		}
		if (lab_agility_key != null) {
			lab_agility_key.Text = Common.GetText(2000014);
		}
		if (lab_intelligence_key != null) {
			lab_intelligence_key.Text = Common.GetText(2000015);
		}

		Common.SetStaticLabel (panel, "(Label)skill", 1210001);
	}

	/// <summary>
	/// Starts an asynchronous load of the stage particle; LoadStageEffectComplete places it when it
	/// arrives. particleInfo must first have been fetched in Open.
	/// </summary>
	private void CreateStageEffect()
	{
		if (particleInfo == null) {
			return;
		}
		
		m_ParticleObj = new CObject (particleInfo.Path);
		m_ParticleObj.CallBack = LoadStageEffectComplete;
		m_ParticleObj.ObjectType = eObjectType.Particle;
		m_ParticleObj.IsMemoryFactory = true;

		// Strips the folder prefix for the object name, so a path "resources/effect/other/stage"
		// gives the name "stage".
		m_ParticleObj.Name = particleInfo.Path.Replace("resources/effect/other/",string.Empty);
		m_ParticleObj.LoadObject();
	}
	
	/// <summary>
	/// Destroys the stage effect through the memory factory; the field keeps its reference.
	/// </summary>
	private void ReleaceStageEffect()
	{
		if (m_ParticleObj != null) {
			m_ParticleObj.DestroyGameObject(eObjectDestroyType.Memory);
		}
	}

	/// <summary>
	/// Loads the smoke particle in the same way as CreateStageEffect; LoadSmokerEffectComplete
	/// places it.
	/// </summary>
	private void CreateSmokerEffect()
	{
		if (particleSmokerInfo == null) {
			return;
		}
		
		m_smokerParticle = new CObject (particleSmokerInfo.Path);
		m_smokerParticle.CallBack = LoadSmokerEffectComplete;
		m_smokerParticle.ObjectType = eObjectType.Particle;
		m_smokerParticle.IsMemoryFactory = true;

		m_smokerParticle.Name = particleSmokerInfo.Path.Replace("resources/effect/other/",string.Empty);
		m_smokerParticle.LoadObject();
	}
	
	/// <summary>
	/// Parents the smoke to the stage's parent, making it a sibling of the stage, and places it in
	/// that parent's local space close to the stage position set in LoadSceneCallBack.
	/// </summary>
	private void LoadSmokerEffectComplete(GameObject effect,params object[] args)
	{
		if(effect != null && cubeObject != null)
		{
			effect.transform.parent = stageObject.transform.parent;
			effect.transform.localPosition = new Vector3(-0.82f,1.058594f,14.08799f);
			effect.transform.localEulerAngles = new Vector3(0,0,0);
			effect.transform.localScale = new Vector3(0.5f,0.5f,0.3f);
			effect.SetActive (true);
		}
	}
	
	private void ReleaceSmokerEffect()
	{
		if (m_smokerParticle != null) {
			m_smokerParticle.DestroyGameObject(eObjectDestroyType.Memory);
		}
	}

	/// <summary>
	/// Parents the effect under the stage, lifts it slightly on z and turns it 90 degrees on x, so
	/// it takes on the stage's own scale.
	/// </summary>
	private void LoadStageEffectComplete(GameObject effect,params object[] args)
	{
		if(effect != null && stageObject != null)
		{
			effect.transform.parent = stageObject.transform;
			effect.transform.localPosition = new Vector3(0,0,0.065f);
			effect.transform.localEulerAngles = new Vector3(90,0,0);
			effect.transform.localScale = new Vector3(1,0.45f,1);
			effect.SetActive (true);
		}
	}

	/// <summary>
	/// Does nothing while a UI scene is loading. The particle infos are fetched once and kept for
	/// later opens. The 3D scene is only requested when the UI scene state is Invalid, and the rest
	/// of the screen starts from that load's callback.
	/// </summary>
	public void Open()
	{
		eUISceneState state = SingletonObject<BattleScene>.GetInst ().UISceneState;
		if (state == eUISceneState.Loading) {
			return;
		}

		if (particleInfo == null) {
			particleInfo = HolderManager.m_ParticleHolder.GetStaticInfo(70000104);
		}

		if (particleSmokerInfo == null) {
			particleSmokerInfo = HolderManager.m_ParticleHolder.GetStaticInfo(70000107);
		}

		int lastChoose = SingletonObject<AvatarDataManager>.GetInst ().ForverData.LastChooseHero;
		if (lastChoose != 0) {
			m_curSelectRole = lastChoose;
		} else {
			m_curSelectRole = 10101;
		}

		if (state == eUISceneState.Invalid) {
			// The scene is placed at (1000, 3000, 0), away from the origin.
			SingletonObject<HomeScene>.GetInst ().LoadUIScene (100004, new Vector3 (1000, 3000, 0), LoadSceneCallBack,string.Empty,true);
		}
	}

	/// <summary>
	/// Runs when the UI scene asset is ready. When the asset is null the setup is skipped, but the
	/// pose, sound and panel opening below still run with whatever objects are cached.
	/// </summary>
	void LoadSceneCallBack(string interim,UnityEngine.Object asset)
	{
		if (asset != null) {
			
			GameObject obj = asset as GameObject;
			obj.transform.localScale = new Vector3(1.6f,1.6f,1.6f);

			cubeObject = obj.transform.FindChild("3dsui_open").gameObject;
			stageObject = obj.transform.FindChild ("shipan").gameObject;
			cameraObject = obj.transform.FindChild ("Main Camera").gameObject;
			stageObject2 = obj.transform.FindChild ("shipan02").gameObject;

			// Add collider for camera drag
			GameObject surroundings = obj.transform.FindChild("beijing").gameObject;
			
			if (surroundings != null) {
				BoxCollider collider = surroundings.GetComponent<BoxCollider>();
				if (collider == null) {
					collider = surroundings.AddComponent<BoxCollider>();
				}
			}
			
			hezitexiao = new GameObject[4];
			// The second stage object is kept hidden on this screen.
			stageObject2.SetActive (false);

			if(cubeObject != null)
			{
				cubeObject.SetActive(false);
				// Zero scale together with the inactive state keeps the cube invisible until
				// StartEffect scales it up.
				cubeObject.transform.localScale = Vector3.zero;

				animationControl = cubeObject.GetComponent<Animation>();
				// Turning off autoplay leaves the "open" clip to be started only by
				// OnStartEffectFinished.
				animationControl.playAutomatically = false;

				GameObject gameObj = cubeObject.transform.FindChild("GameObject").gameObject;
				if (gameObj != null) {
					for (int i = 0; i < hezitexiao.Length; ++i) {
						hezitexiao[i] = gameObj.transform.FindChild("hezitexiao" + (i+1)).gameObject;
						hezitexiao[i].SetActive(false);
					}
				}
			}

			if(stageObject != null)
			{
				stageObject.SetActive (false);
				stageObject.transform.localPosition = new Vector3(0.05f,1.056152f,13.96311f);
				stageObject.transform.localScale = new Vector3(0.5639597f,-0.44275f,1.049745f);
				// Both effect loads need stageObject, because both completion callbacks parent to
				// it or to its parent.
				CreateStageEffect ();
				CreateSmokerEffect();
			}
			
			if(cameraObject != null)
			{
				camera = cameraObject.GetComponent<UnityEngine.Camera>();
				camera.depth = 0;
			}
		}

		if (cubeObject != null) {
			cubeObject.transform.localPosition = startPosition;
			cubeObject.transform.eulerAngles = startRotation;
		}

		PlayCubeMusic (1003);

		// Once the panel is open, the right panel is parked off-screen at x 1000 and turned 35
		// degrees on y, the navigation is hidden, and then the intro tweens start.
		Open (() => {
			// Init Position of right panel
			rightPanel.transform.localPosition = rightFromPosition;
			rightPanel.transform.localEulerAngles = new Vector3(0.0f, 35.0f, 0.0f);
			SetSomebtnActive(false);
			StartEffect();
		});
	}

	/// <summary>
	/// Start effect.
	/// </summary>
	void StartEffect()
	{
		// Nothing happens when cubeObject is null, and then OnStartEffectFinished never runs and
		// no hero is built. Timeline: the cube scales over 0.58 s and moves and rotates over 0.6
		// s. The right panel fades in over 0.3 s after a 0.5 s delay, ending at 0.8 s, and slides
		// over 0.8 s. The buttons reappear at 0.55 s.
		Vector3 startPos = new Vector3(-1.967904f,1f,7.80528f);
		Vector3 endPos = new Vector3(-1.568321f,-0.0639801f,7.738132f);
		Vector3 startRo = new Vector3(0,336.79f,0);
		Vector3 endRo = new Vector3(0,39.78371f,0);
		Vector3 startSc = new Vector3(0.3f,0.3f,0.3f);
		Vector3 endSc = new Vector3 (1.5f, 1.102426f, 1.102426f);

		if(cubeObject != null)
		{
			twScale = TweenScale.Begin(cubeObject,0.58f,endSc);
			twScale.from = startSc;
			twScale.delay = 0f;
			
			twScale.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
			twScale.method = UITweener.Method.EaseIn;
			
			// The cube must be active for its tween components to update.
			if(!cubeObject.activeSelf)
				cubeObject.SetActive(true);
			
			twPosition = TweenPosition.Begin(cubeObject,0.6f,endPos);
			twPosition.from = startPos;
			
			twPosition.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
			twPosition.method = UITweener.Method.EaseIn;
			
			twRotation = TweenRotation.Begin(cubeObject,0.6f,Quaternion.Euler(endRo));
			twRotation.from = startRo;
			
			twRotation.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
			twRotation.method = UITweener.Method.EaseIn;
			
			// The final true registers the handler as one-shot in NGUI's EventDelegate.Add, so a
			// later rotation tween on the cube will not rerun the opening logic.
			EventDelegate.Add (twRotation.onFinished, OnStartEffectFinished, true);

			rightPanel.transform.localEulerAngles = new Vector3(0.0f, 35.0f, 0.0f);
			rightPanel.alpha = 0.0f;
			twAlpha = TweenAlpha.Begin(rightPanel.gameObject, 0.3f, 1.0f);
			twAlpha.from = 0.0f;
			twAlpha.delay = 0.5f;

			SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.55f, DelayCallback, null);

			// twPosition is reused here, so afterwards it refers to the panel's slide rather than
			// the cube's move.
			twPosition = TweenPosition.Begin(rightPanel.gameObject, 0.8f, rightToPosition);
			twPosition.from = rightFromPosition;
			
			QuadTween();
		}
	}

	/// <summary>
	/// Scheduled by StartEffect 0.55 s into the intro to bring the navigation back.
	/// </summary>
	void DelayCallback(params object[] args)
	{
		SetSomebtnActive (true);
	}

	void QuadTween()
	{
	}

	/// <summary>
	/// Runs once the cube's rotation tween ends. It builds the current hero, sets the arrow state,
	/// plays the cube's "open" clip and leaves only the third box effect visible.
	/// </summary>
	void OnStartEffectFinished()
	{
		SingletonObject<LoadingCircleMediator>.GetInst().Close();

		CreateAvatar(m_curSelectRole);

		SetSelectRole(m_curSelectRole);

		if (animationControl != null) {
			animationControl.Play ("open");
		}

		for (int i = 0; i < hezitexiao.Length; ++i) {
			hezitexiao[i].SetActive(false);
		}

		hezitexiao[2].SetActive (true);

		// When the gift applies, the first visit only stores the key. Later visits open the gift
		// popup at once, except with the Huawei or Oppo SDK, where it opens only after 3600 s of
		// real time since the app started. In every case the gift button is shown.
		if (CheckPopupHeroGift())
		{
			if (PlayerPrefs.HasKey(HeroGiftPopup))
			{
				if (SingletonObject<SDKManager>.GetInst ().SDKType == eSDKType.Huawei
					|| SingletonObject<SDKManager>.GetInst ().SDKType == eSDKType.Oppo)
				{
					if (Time.realtimeSinceStartup >= 3600.0f)
					{
						SingletonObject<HeroGiftMediator>.GetInst().Open();
					}
				}
				else
				{
					SingletonObject<HeroGiftMediator>.GetInst().Open();
				}
			}
			else
			{
				PlayerPrefs.SetString(HeroGiftPopup,"0");
			}
			btn_heroGift.SetActive(true);
		}
	}

	/// <summary>
	/// Returns true when shop entry 4002 exists and none of its items' first list values matches an
	/// unlocked hero's PlayerID. It returns false when the entry is missing. For example, with item
	/// values {10105, 10106} and unlocked {10101} it returns true; once 10105 is unlocked it
	/// returns false.
	/// </summary>
	bool CheckPopupHeroGift()
	{
		ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo (4002);
		if (content != null)
		{
			List<UnLockheroData> heroList = SingletonObject<AvatarDataManager> .GetInst ().ForverData.UnlockHeroList;
			bool bHave = false;

			for (int i = 0; i < heroList.Count; ++i)
			{
				if (bHave)
				{
					break;
				}
				for (int j = 0; j < content.GetItem.Count; ++j)
				{
					if (bHave)
					{
						break;
					}
					if (heroList[i].PlayerID == content.GetItem[j].list[0])
					{
						bHave = true;
						break;
					}
				}
			}

			if (!bHave)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An active stage marks a hero model as shown, so the old model is released only then;
	/// loadComplete is set before CreatPartner so AvatarLoadComplete can place the new one. The
	/// labels are then filled from the hero's PlayerContent. When that content is missing, the
	/// previous hero's text stays and CheckLocked is not called.
	/// </summary>
	void CreateAvatar(int uiPlayerID)
	{
		if(stageObject != null){

			if (stageObject.activeSelf && avatarLoad != null)
			{
				avatarLoad.Release (eObjectDestroyType.Memory);
				avatarLoad = null;
			}

			stageObject.SetActive(true);
		}
		
		if (avatarLoad == null) {
			avatarLoad = new AvatarLoading(true,true);
		}

		avatarLoad.loadComplete = AvatarLoadComplete;
		avatarLoad.CreatPartner (uiPlayerID);

		PlayerContent content = HolderManager.m_PlayerHolder.GetStaticInfo (uiPlayerID);
		if (content != null) {
			lab_describe.Text = Common.GetText(content.Describe);

			int tianfuID = content.Tianfu;
			SkillUpContent skillContent = HolderManager.m_SkillUpHolder.GetStaticInfo (tianfuID);
			if(skillContent != null){
				UITool.LoadIconTexture(tex_tianfu,skillContent.SkillIcon,eResType.ItemOrEquip);
			}
			// Index uses the form "skillID$1"; the press handlers split it on '$', read the first
			// part as the skill ID and pass the second part as a byte to SkillTipMediator.
			btn_tianfu.Index = tianfuID.ToString() + "$1";

			// In NGUI markup "[00ff00]" starts green text and "[-]" ends it, so values {20, 3}
			// show as "20" followed by a green "+ 3".
			lab_strength_value.Text = content.Strength[0].ToString() + "[00ff00] + " + content.Strength[1].ToString() + "[-]";
			lab_agility_value.Text = content.Agility[0].ToString() + "[00ff00] + " + content.Agility[1].ToString() + "[-]";
			lab_intelligence_value.Text = content.Intelligence[0].ToString() + "[00ff00] + " + content.Intelligence[1].ToString() + "[-]";

			List<int> skillList = content.SkillList;
			// At most three skills are shown, one per slot; a skill ID with no SkillUp entry
			// leaves that slot unchanged.
			for(int i = 0;i < skillList.Count;i++){
				if(i >= 3)
					break;

				SkillUpContent skill = HolderManager.m_SkillUpHolder.GetStaticInfo(skillList[i]);
				if(skill == null)
					continue;

				UITool.LoadIconTexture(tex_skills[i],skill.SkillIcon,eResType.Skill);
				btn_skills[i].Index = skillList[i].ToString() + "$1";
			}

			lab_name.Text = Common.GetText(content.NpcName);

			// A hero with no unlock record shows level 1.
			int level = 0;
			UnLockheroData unlocked = SingletonObject<AvatarDataManager>.GetInst().ForverData.
					GetUnlockHeroData(uiPlayerID);
			if (unlocked != null) {
				level = unlocked.HeroLevel;
			} else {
				level = 1;
			}
									
			lab_level.Text = "LV " + level.ToString();

			SkillUpContent global = HolderManager.m_SkillUpHolder.GetStaticInfo(content.GlobalSkillID);
			if(global != null)
			{
				lab_globalSkill.Text = SingletonObject<SkillManager>.GetInst ().GetSkillDesArgs(global,1);
			}

			//低于200级解锁属性无效
			if(level < 200)
			{
				// For example, a level 150 hero shows the global skill in grey (190/255 for each
				// channel) over a greyscale background.
				lab_globalSkill.SetColor(new Color(190/255f,190/255f,190/255f));
				tex_skillbg.SetGrayscale(true);
			}
			else
			{
				lab_globalSkill.SetColor(Color.white);
				tex_skillbg.SetGrayscale(false);
			}

			// MainAttr 1, 2 or 3 marks strength, agility or intelligence in green and the other
			// two in a yellow tone; any other value leaves the colours as they were.
			Color normal_color = new Color(253.0f/255.0f, 224.0f/255.0f, 115.0f/255.0f);
			Color main_color = new Color(0.0f, 1.0f, 0.0f);

			if (content.MainAttr == 1) {
				if (lab_strength_key != null) {
					lab_strength_key.SetColor(main_color);
				}
				if (lab_agility_key != null) {
					lab_agility_key.SetColor(normal_color);
				}
				if (lab_intelligence_key != null) {
					lab_intelligence_key.SetColor(normal_color);
				}
			}
			else if (content.MainAttr == 2) {
				if (lab_strength_key != null) {
					lab_strength_key.SetColor(normal_color);
				}
				if (lab_agility_key != null) {
					lab_agility_key.SetColor(main_color);
				}
				if (lab_intelligence_key != null) {
					lab_intelligence_key.SetColor(normal_color);
				}
			}
			else if (content.MainAttr == 3) {
				if (lab_strength_key != null) {
					lab_strength_key.SetColor(normal_color);
				}
				if (lab_agility_key != null) {
					lab_agility_key.SetColor(normal_color);
				}
				if (lab_intelligence_key != null) {
					lab_intelligence_key.SetColor(main_color);
				}
			}

			CheckLocked();
		}
	}

	/// <summary>
	/// Reads m_curSelectRole, not a parameter, so callers must set the ID first. When the data
	/// manager reports the hero locked, the unlock condition picks the view. Achieve and Sponsor
	/// unlock on the spot once met, and Diamond and Pay show an enabled lock button. Signin shows
	/// its message only while ForverData still lists the hero as locked. Otherwise the record is
	/// added if ForverData lacks it.
	/// </summary>
	void CheckLocked()
	{
		PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(m_curSelectRole);

		if (playerContent == null) {
			return;
		}

		if (SingletonObject<AvatarDataManager>.GetInst().IsHeroLocked(m_curSelectRole)) {
			
			switch ((eUnlockHeroType)(playerContent.UnLockCondition)) {
			case eUnlockHeroType.Achieve:
				if (SingletonObject<AchieveManager>.GetInst().IsAchieveCompleted(playerContent.UnLockArg))
				{
					lockObj.SetActive(false);
					unlockObj.SetActive(true);
					
					// The new record starts from the UnlockHero section of the saved game data
					// string, and is then set to level 1 for this hero and flagged as new before
					// it is added.
					UnLockheroData unlockData = new UnLockheroData(AvatarDataManager.GetGameDataString(
						SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, 
						eGameDataType.UnlockHero));
					
					unlockData.HeroLevel = 1;
					unlockData.PlayerID = m_curSelectRole;
					unlockData.IsNewPlayer = 1;
					
					SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockData, true);
				}
				else
				{
					lockObj.SetActive(true);
					unlockObj.SetActive(false);
					costObj.SetActive(false);

					btn_lock.SetGrayscale(true);
					btn_lock.Enabled = false;
					btn_lock.Text = Common.GetText(2000010);
					lab_lock.SetActive(true);
					AchieveContent aContent = HolderManager.m_AchieveHolder.GetStaticInfo(playerContent.UnLockArg);
					if (aContent != null) {
						lab_lock.Text = Common.GetTextS(2000020, Common.GetText(aContent.Name));
					}
				}
				break;
			case eUnlockHeroType.Diamond:
				lockObj.SetActive(true);
				unlockObj.SetActive(false);
				costObj.SetActive(true);
				
				btn_lock.SetGrayscale(false);
				btn_lock.Enabled = true;
				btn_lock.Text = Common.GetText(2000009);
				lab_costNum.Text = playerContent.UnLockArg.ToString();
				lab_lock.SetActive(false);
				// A Diamond hero with a shop ID opens the special gift popup each time this check
				// runs for it, with the same purchase callback as the lock button.
				if (playerContent.ShopID != 0)
				{
					SingletonObject<SpecialHeroGiftMediator> .GetInst ().Open();
					SingletonObject<SpecialHeroGiftMediator>.GetInst ().BuyCallback = BuySpecialHeroCallback;
				}
				break;
			case eUnlockHeroType.Sponsor:
				if (SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPay >= playerContent.UnLockArg)
				{
					lockObj.SetActive(false);
					unlockObj.SetActive(true);
					
					UnLockheroData unlockData = new UnLockheroData(AvatarDataManager.GetGameDataString(
						SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, 
						eGameDataType.UnlockHero));
					
					unlockData.HeroLevel = 1;
					unlockData.PlayerID = m_curSelectRole;
					unlockData.IsNewPlayer = 1;
					
					SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockData, true);
				}
				else
				{
					lockObj.SetActive(true);
					unlockObj.SetActive(false);
					costObj.SetActive(false);
					
					btn_lock.SetGrayscale(true);
					btn_lock.Enabled = false;
					btn_lock.Text = Common.GetText(2000010);
					lab_lock.SetActive(true);
					// Formats the message with the total pay amount required.
					lab_lock.Text = Common.GetTextS(2000022,playerContent.UnLockArg);
				}
				break;
			case eUnlockHeroType.Signin:
				if (SingletonObject<AvatarDataManager>.GetInst().ForverData.IsHeroLocked(m_curSelectRole))
				{
					lockObj.SetActive(true);
					unlockObj.SetActive(false);
					costObj.SetActive(false);
					
					btn_lock.SetGrayscale(true);
					btn_lock.Enabled = false;
					btn_lock.Text = Common.GetText(2000010);
					lab_lock.SetActive(true);
					lab_lock.Text = Common.GetText(2000007);
				}
				else
				{
					lockObj.SetActive(false);
					unlockObj.SetActive(true);
				}
				break;
			case eUnlockHeroType.Pay:
				lockObj.SetActive(true);
				unlockObj.SetActive(false);
				costObj.SetActive(false);
				btn_lock.SetGrayscale(false);
				btn_lock.Enabled = true;
				// Price index 0 is shown with ¥ for Simplified Chinese and index 1 with $
				// otherwise; without shop content the button keeps its previous text.
				ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(playerContent.UnLockArg);
				if (content != null)
				{
					if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
					{
						btn_lock.Text = Common.GetText(2000202) + " ¥ " + content.Price[0];
					}
					else
					{
						btn_lock.Text = Common.GetText(2000202) + " $ " + content.Price[1];
					}
				}
				lab_lock.SetActive(false);
				break;
			default:
				break;
			}
		}
		else {
			lockObj.SetActive(false);
			unlockObj.SetActive(true);

			if (SingletonObject<AvatarDataManager>.GetInst().ForverData.IsHeroLocked(m_curSelectRole)) {
				UnLockheroData unlockData = new UnLockheroData(AvatarDataManager.GetGameDataString(
					SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, 
					eGameDataType.UnlockHero));
				
				unlockData.HeroLevel = 1;
				unlockData.PlayerID = m_curSelectRole;
				unlockData.IsNewPlayer = 1;
				
				SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockData, true);
			}
		}
	}

	/// <summary>
	/// Adds MuoseSpin once, with speed 10 and this screen's camera, and re-enables it on reuse. It
	/// then places, resets and scales the model and turns its CharacterController back on.
	/// </summary>
	void AvatarLoadComplete()
	{
		if (avatarLoad == null || avatarLoad.avatarObj == null)
		{
			return;
		}

		MuoseSpin muoseSpin = avatarLoad.avatarObj.GetComponent<MuoseSpin>();
		
		if (muoseSpin == null)
		{
			muoseSpin = avatarLoad.avatarObj.AddComponent<MuoseSpin>();
			muoseSpin.speed = 10;
			muoseSpin.mCamera = camera;
		}
		else 
		{
			muoseSpin.enabled = true;
		}
		
		avatarLoad.avatarObj.transform.localPosition = new Vector3(1000.1f,3001.82f,22.4f);
		avatarLoad.avatarObj.transform.localRotation = Quaternion.identity;
		avatarLoad.avatarObj.transform.localScale = new Vector3(.8f,.8f,.8f);
		
		CharacterController controler = avatarLoad.avatarObj.GetComponent<CharacterController>();
		if (controler != null) {
			controler.enabled = true;
		}
		
		if (muoseSpin != null) {
			muoseSpin.enabled = true;
		}
	}
	
	/// <summary>
	/// Removes the model's BoxCollider before releasing it, then hides the stage; the hidden stage
	/// tells CreateAvatar there is nothing left to release.
	/// </summary>
	void ReleaseAvatar()
	{
		if(avatarLoad != null && avatarLoad.avatarObj != null){

			BoxCollider collider = avatarLoad.avatarObj.GetComponent<BoxCollider>();
			if (collider != null) {
				UnityEngine.Object.Destroy(collider);
			}

			avatarLoad.Release(eObjectDestroyType.Memory);
			avatarLoad = null;
		}

		if(stageObject != null){
			stageObject.SetActive (false);
		}
	}

	/// <summary>
	/// Plays the sound on the cube object and keeps only the latest sound in mCSound.
	/// </summary>
	public void PlayCubeMusic(uint soundId)
	{
		mCSound = SingletonObject<CMusicManager>.GetInst().CreateSound(cubeObject,soundId);
	}

	/// <summary>
	/// Reachable only from the unlock group that CheckLocked shows. The order is: init the player
	/// data, close the panel, tear down the scene, save the choice, empty the partner, weapon and
	/// UI scene memory pools, and drop skill icons. Then the state jumps from ChooseRole to Home,
	/// and the home scene is entered once the jump completes.
	/// </summary>
	void OnEnterClick(CButton button)
	{
		SingletonObject<AvatarDataManager>.GetInst ().InitNewPlayerData (m_curSelectRole);

		Close ();

		ReleaseUIScene ();
		
		SingletonObject<AvatarDataManager>.GetInst ().ForverData.LastChooseHero = m_curSelectRole;
		SingletonObject<PartnerFactory> .GetInst ().ClearAllMemory (true);
		SingletonObject<WeaponFactory> .GetInst ().ClearAllMemory (true);
		SingletonObject<UiSceneFactory> .GetInst ().ClearAllMemory (true);
		LoadHelp.RemoveAllSkillIcon ();
		
		SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.ChooseRole,eGameState.Home,() => { 
			SingletonObject<CHomeLoading>.GetInst ().EnterScene (1000, true); }
			,true,"0");
	}

	/// <summary>
	/// Closes this panel, reopens the main menu and tears down the 3D scene.
	/// </summary>
	void OnBackClick(CButton button)
	{
		Close ();

		SingletonObject<MainMediator>.GetInst().Open(()=>{
			SingletonObject<MainMediator>.GetInst().ShowMainMenu(true);
		});

		ReleaseUIScene ();
	}

	/// <summary>
	/// SetSelectRole must run before CreateAvatar, because CheckLocked inside it reads
	/// m_curSelectRole; for example, 10102 steps to 10101 and 10101 is refused.
	/// </summary>
	void OnLeftClick(CButton button)
	{
		if (m_curSelectRole <= 10101) {
			return;
		}

		SetSelectRole (m_curSelectRole - 1);
		CreateAvatar (m_curSelectRole);
	}

	/// <summary>
	/// Mirrors OnLeftClick at the upper bound; for example, 10114 steps to 10115 and 10115 is
	/// refused.
	/// </summary>
	void OnRightClick(CButton button)
	{
		if (m_curSelectRole >= 10115) {
			return;
		}

		SetSelectRole (m_curSelectRole + 1);
		CreateAvatar (m_curSelectRole);
	}

	/// <summary>
	/// Only the Diamond and Pay conditions react to the lock button. For Diamond, a confirm popup
	/// shows the price and hero name. On OK the cost is checked as a negative change and then
	/// charged the same way, so UnLockArg 300 becomes AddDiamond(-300). The unlock is then
	/// recorded, the enter group shown and the gift button hidden. For Pay, a purchase reruns
	/// CheckLocked through BuySpecialHeroCallback.
	/// </summary>
	void OnClickLock(CButton button)
	{
		PlayerContent content = HolderManager.m_PlayerHolder.GetStaticInfo (m_curSelectRole);
		if (content == null) {
			return;
		}
		if (content.UnLockCondition == (byte)eUnlockHeroType.Diamond)
		{
			SingletonObject<PopFrameMediator>.GetInst ().SetPopFrameText (PopFrameType.okCancelButton, Common.GetTextS(2000019,content.UnLockArg,Common.GetText(content.NpcName)), mClickType =>
			                                                              {
				if(mClickType == PopFrameMediator.ClickType.clickOk)
				{
					//判断是否有足够的钻石解锁英雄
					if (SingletonObject<AvatarDataManager>.GetInst ().CheckDiamond (-content.UnLockArg, this, true)) {
						SingletonObject<AvatarDataManager>.GetInst ().AddDiamond(-content.UnLockArg,true);
						UnLockheroData unlockData = new UnLockheroData(AvatarDataManager.GetGameDataString(
							SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, 
							eGameDataType.UnlockHero));
						unlockData.HeroLevel = 1;
						unlockData.PlayerID = m_curSelectRole;
						unlockData.IsNewPlayer = 1;
						SingletonObject<AvatarDataManager>.GetInst ().ForverData.AddUnlockHero (unlockData, true);
						
						lockObj.SetActive(false);
						unlockObj.SetActive(true);

						btn_heroGift.SetActive(false);
					}
				}
			}, true);
		}
		else if (content.UnLockCondition == (byte)eUnlockHeroType.Pay)
		{
			SingletonObject<SpecialHeroGiftMediator> .GetInst ().Open();
			SingletonObject<SpecialHeroGiftMediator>.GetInst ().BuyCallback = BuySpecialHeroCallback;
		}
	}

	void BuySpecialHeroCallback()
	{
		CheckLocked ();
	}

	/// <summary>
	/// Parses the talent button's Index and shows the tip with mode 1, where skill buttons use 0;
	/// an Index without '$' does nothing.
	/// </summary>
	void OnTianfuPress(CButton button,bool pressed)
	{
		string[] sInfo = button.Index.Split ('$');
		if (sInfo.Length < 2) {
			return;
		}

		SkillUpContent content = HolderManager.m_SkillUpHolder.GetStaticInfo (Convert.ToInt32(sInfo [0]));
		if (content == null)
			return;
		if (pressed) {
			SingletonObject<SkillTipMediator> .GetInst ().SetSkillInfo (content, Convert.ToByte(sInfo [1]), 1);
		} else {
			SingletonObject<SkillTipMediator> .GetInst ().Close ();
		}
	}

	/// <summary>
	/// Same parsing as OnTianfuPress, but shows the tip with mode 0.
	/// </summary>
	void OnSkillPress(CButton button,bool pressed)
	{
		string[] sInfo = button.Index.Split ('$');
		if (sInfo.Length < 2) {
			return;
		}
		
		SkillUpContent content = HolderManager.m_SkillUpHolder.GetStaticInfo (Convert.ToInt32(sInfo [0]));
		if (content == null)
			return;
		if (pressed) {
			SingletonObject<SkillTipMediator> .GetInst ().SetSkillInfo (content, Convert.ToByte(sInfo [1]), 0);
		} else {
			SingletonObject<SkillTipMediator> .GetInst ().Close ();
		}
	}

	/// <summary>
	/// Shows the strength tip while pressed and closes it on release; the agility and intelligence
	/// handlers below work the same way.
	/// </summary>
	void OnStrengthPress(CButton button,bool pressed)
	{
		if (pressed) {
			SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(EnumAttr.ATTR_STRENGTH, string.Empty);
		}else{
			SingletonObject<AttrTipMediator>.GetInst().Close();
		}
	}

	void OnAgilityPress(CButton button,bool pressed)
	{
		if (pressed) {
			SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(EnumAttr.ATTR_AGILITY, string.Empty);
		}else{
			SingletonObject<AttrTipMediator>.GetInst().Close();
		}
	}

	void OnIntelligencePress(CButton button,bool pressed)
	{
		if (pressed) {
			SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(EnumAttr.ATTR_INTELLIGENCE, string.Empty);
		}else{
			SingletonObject<AttrTipMediator>.GetInst().Close();
		}
	}

	/// <summary>
	/// Stores the ID and disables and greys each arrow at its end of the 10101 to 10115 range; for
	/// example, 10115 disables only the right arrow.
	/// </summary>
	void SetSelectRole(int uiID)
	{
		m_curSelectRole = uiID;

		if (m_curSelectRole <= 10101) {
			btn_left.Enabled = false;
			btn_left.SetGrayscale(true);
		} else {
			btn_left.Enabled = true;
			btn_left.SetGrayscale(false);
		}

		if (m_curSelectRole >= 10115) {
			btn_right.Enabled = false;
			btn_right.SetGrayscale(true);
		} else {
			btn_right.Enabled = true;
			btn_right.SetGrayscale(false);
		}
	}

	/// <summary>
	/// Loads the skill background texture and refreshes the lock view for the current hero.
	/// </summary>
	override protected void UpdatePanel()
	{
		base.UpdatePanel ();

		UITool.LoadIconTexture(tex_skillbg,"title_ration",eResType.Public);
		CheckLocked ();
	}

	/// <summary>
	/// Returns the cube to its hidden, zero-scale state from LoadSceneCallBack, then frees the hero
	/// and both effects before leaving the UI scene.
	/// </summary>
	public void ReleaseUIScene()
	{
		if(cubeObject != null)
		{
			cubeObject.SetActive(false);
			cubeObject.transform.localScale = Vector3.zero;
		}

		ReleaseAvatar ();
		ReleaceStageEffect ();
		ReleaceSmokerEffect ();

		SingletonObject<HomeScene>.GetInst ().ExitUIScene();
	}
}
