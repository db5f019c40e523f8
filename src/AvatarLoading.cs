/*
 * Shows a partner model on a lobby stage. CreatPartner looks up the partner's static data, derives
 * the model, animator-controller and weapon paths, and queues them as load states between AddStart
 * and AddOver. When preloading finishes, PreloadCompleted starts the model, controller and weapon
 * loads, and each arrives in its own callback. The model callback places the model, measures it
 * and attaches the relic. The weapon callbacks rely on avatarObj already being set; a controller that
 * arrives first is applied when the model arrives.
 * Release frees the model, weapons and relic before handing off to the base stage.
 */
using UnityEngine;

public class AvatarLoading : StageLoading
{
    public delegate void OnLoadModelFinish();


    public GameObject avatarObj = null;
    private CObject avatarLoadObj = null;
    private Vector3 rightWeaponPos = new Vector3(0f, 0f, 0f);
    private Vector3 leftWeaponPos = new Vector3(0f, 0f, 0f);
    private CObject weaponRight = null;
    private CObject weaponLeft = null;

    public float mBodyHeight = 0f;
    private PlayerContent m_partnerLoader = null;

    protected Animator m_animator = null;
    private GameObject m_leftWeapon = null; //武器模型
    private GameObject m_rightWeapon = null;

    private string m_modelPath = null;    //路径
    private string m_leftWeaponPath = null;
    private string m_rightWeaponPath = null;

    ReliceLoad m_pReliceLoad;

    public OnLoadModelFinish onLoadModelFinish;

    public AvatarLoading(bool bLoop, bool blimit = true)
        : base(bLoop, blimit)
    {
    }

    public void CreatPartner(int partnerID)
    {
        Init(partnerID);
        LoadPartner();
    }

    private void LoadPartner()
    {
        // A null lookup returns before any load state is queued, so nothing is loaded for this
        // partner.
        m_partnerLoader = HolderManager.m_PlayerHolder.GetStaticInfo(avatarID);
        if (m_partnerLoader == null)
        {
            return;
        }

        // The model is turned 178 degrees about Y with a 5 degree tilt about X, and placed 0.9
        // below and 3.4 ahead of the stage parent.
        Quaternion quaternion = Quaternion.Euler(new Vector3(5f, 178, 0f));
        localPosition = new Vector3(0f, -0.9f, 3.4f);
        localRotation = quaternion;

        //模型路径
        m_modelPath = m_partnerLoader.ModelPath;

        //预先加载动画控制器
        m_animatorPath = m_modelPath.Replace("_model", "_ctrl");

        //设置武器路径
        SetWeaponPath((uint)m_partnerLoader.Weapon);

        // The queued paths sit between AddStart and AddOver, in this order: model, controller,
        // left weapon, right weapon.
        AddStart();

        AddLoadState(m_modelPath);
        AddLoadState(m_animatorPath);
        AddLoadState(m_leftWeaponPath);
        AddLoadState(m_rightWeaponPath);

        AddOver();
    }

    /// <summary>
    /// 加载模型
    /// </summary>
    private void LoadAvatarCompleted(GameObject o, params object[] args)
    {
        // A failed model load leaves mBodyHeight unchanged and does not fire onLoadModelFinish.
        if (o == null)
        {
            return;
        }
        avatarObj = o;
        avatarObj.transform.parent = GetParent;
        // The tween is switched off so it cannot move the model away from the stage position set
        // next.
        TweenPosition tweenPos = avatarObj.GetComponent<TweenPosition>();
        if (tweenPos != null)
            tweenPos.enabled = false;
        avatarObj.transform.localPosition = localPosition;
        avatarObj.transform.localRotation = localRotation;
        avatarObj.transform.localScale = Vector3.one;
        AddSpinMouse(avatarObj);

        SkinnedMeshRenderer[] skinMesh = avatarObj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        // Height comes from the world bounds of the first skinned mesh, inactive children
        // included. A mesh 1.8 units tall gives 1.8; a model with no skinned mesh falls back to
        // 2.0.
        if (skinMesh.Length > 0)
        {
            mBodyHeight = skinMesh[0].bounds.size.y;
        }
        else
        {
            mBodyHeight = 2.0f;
        }

        // The listener is cleared after it fires, so it runs once per assignment.
        if (onLoadModelFinish != null)
        {
            onLoadModelFinish();
            onLoadModelFinish = null;
        }

        // The relic loader is created once and reused on later model loads.
        if (null == m_pReliceLoad)
        {
            m_pReliceLoad = new ReliceLoad();
        }
        int ReliceID = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
        m_pReliceLoad.ReloadRelice(ReliceID, o.transform);

        if (m_animator != null)
        {
            LoadAcnimatorControl(null, m_animator.gameObject);
        }
    }

    /// <summary>
    /// 设置武器
    /// </summary>
    private void SetWeaponPath(uint uiWeaponID)
    {
        EquipContent equipCnt = null;
        equipCnt = HolderManager.m_EquipHolder.GetStaticInfo(uiWeaponID);
        if (equipCnt != null)
        {
            System.Collections.Generic.List<string> wpList = equipCnt.ModelLoader.ModelPath;
            // Index 0 is the left-hand model and index 1 the right. Any other count keeps the
            // paths set earlier.
            if (wpList.Count == 2)
            {
                m_leftWeaponPath = wpList[0];
                m_rightWeaponPath = wpList[1];
            }
        }
        else
        {
            m_leftWeaponPath = string.Empty;
            m_rightWeaponPath = string.Empty;
        }
    }

    /// <summary>
    /// 加载武器
    /// </summary>
    private void LoadWeapon()
    {
        // Old references are cleared first, so a failed load cannot leave a stale weapon in these
        // fields.
        m_leftWeapon = null;
        m_rightWeapon = null;
        if (m_partnerLoader == null)
        {
            return;
        }
        // A path of "0" skips loading for that hand.
        if (m_leftWeaponPath != null && !m_leftWeaponPath.Equals("0"))
        {
            weaponLeft = new CObject(m_leftWeaponPath);
            weaponLeft.CallBack = new ObjectCallback(LoadWeaponLeftCompleted);
            weaponLeft.IsMemoryFactory = true;
            weaponLeft.ObjectType = eObjectType.Weapon;
            weaponLeft.Layer = 11;
            weaponLeft.LoadObject();
        }

        if (m_rightWeaponPath != null && !m_rightWeaponPath.Equals("0"))
        {
            weaponRight = new CObject(m_rightWeaponPath);
            weaponRight.CallBack = new ObjectCallback(LoadWeaponRightCompleted);
            weaponRight.IsMemoryFactory = true;
            weaponRight.ObjectType = eObjectType.Weapon;
            weaponRight.Layer = 11;
            weaponRight.LoadObject();
        }
    }

    /// <summary>
    /// 加载武器
    /// </summary>
    public virtual void LoadWeaponLeftCompleted(GameObject weapon, params object[] args)
    {
        if (null == weapon)
        {
            return;
        }
        // If the weapon arrives before the model, it is not attached and the reference stays null.
        if (null == avatarObj)
        {
            return;
        }
        m_leftWeapon = weapon;
        // The left weapon hangs on bone "Bip01 Prop2", and the right one on "Bip01 Prop1".
        m_leftWeapon.transform.parent = Common.GetBone(avatarObj.transform, "Bip01 Prop2");
        m_leftWeapon.transform.localPosition = leftWeaponPos;
        m_leftWeapon.transform.localRotation = Quaternion.identity;
        // The weapon's shaders are passed to DynamicShader.ReplaceUnSupportShader after it is
        // attached.
        DynamicShader.ReplaceUnSupportShader(m_leftWeapon);
    }

    public virtual void LoadWeaponRightCompleted(GameObject weapon, params object[] args)
    {
        if (null == weapon)
        {
            return;
        }
        if (null == avatarObj)
        {
            return;
        }
        m_rightWeapon = weapon;
        m_rightWeapon.transform.parent = Common.GetBone(avatarObj.transform, "Bip01 Prop1");
        m_rightWeapon.transform.localPosition = rightWeaponPos;
        m_rightWeapon.transform.localRotation = Quaternion.identity;
        DynamicShader.ReplaceUnSupportShader(m_rightWeapon);
    }

    /// <summary>
    /// 预加载完成
    /// </summary>
    public override void PreloadCompleted()
    {
        // The model object is named after avatarID, and both model and weapons use layer 11.
        avatarLoadObj = new CObject(m_modelPath);
        avatarLoadObj.Name = avatarID.ToString();
        avatarLoadObj.CallBack = new ObjectCallback(LoadAvatarCompleted);
        avatarLoadObj.IsMemoryFactory = true;
        avatarLoadObj.ObjectType = eObjectType.Partner;
        avatarLoadObj.Layer = 11;
        avatarLoadObj.LoadObject();

        // The controller loads through LoadHelp, separately from the model, and arrives in
        // LoadAcnimatorControl.
        m_animator = null;
        LoadHelp.LoadObject("animator", m_animatorPath, ThreadPriority.Normal, new LoadDelegate(LoadAcnimatorControl), false);

        LoadWeapon();
    }

    private void LoadAcnimatorControl(string interim, Object asset)
    {
        if (null == asset)
        {
            return;
        }
        GameObject ASS = (GameObject)asset;
        // Only the controller of the loaded asset's Animator is used; that asset is not placed in
        // the scene.
        m_animator = ASS.GetComponent<Animator>();   //加载失败暂不处理
        if (null == avatarObj)
        {
            return;
        }

        Animator anim = avatarObj.GetComponent<Animator>();
        if (null == anim)
        {
            // An Animator is added when the model prefab has none, so the controller always has a
            // component to drive.
            anim = avatarObj.AddComponent<Animator>();
        }

        anim.enabled = true;
        anim.runtimeAnimatorController = m_animator.runtimeAnimatorController;
        // Root motion is off so animations cannot move the model from its stage position.
        anim.applyRootMotion = false;

        //播放待机动画
        myAnimator = new CAnimator(anim);
        // Wrapping the Animator in CAnimator also sets myAnimator, which other code can use to
        // play later actions.
        myAnimator.PlayAction("idle");
    }

    public void CreateBackStage(string stageEquip = null)
    {
        // Forwards to the base stage creation with the optional stage equipment name.
        base.CreateStage(stageEquip);
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public override void Release(eObjectDestroyType destroyType = eObjectDestroyType.Pool)
    {
        if (avatarLoadObj != null)
        {
            // Model and weapons are always destroyed with the Memory type. The destroyType
            // argument reaches only the base release.
            avatarLoadObj.DestroyGameObject(eObjectDestroyType.Memory);
        }

        if (weaponLeft != null)
        {
            weaponLeft.DestroyGameObject(eObjectDestroyType.Memory);
        }

        if (weaponRight != null)
        {
            weaponRight.DestroyGameObject(eObjectDestroyType.Memory);
        }
        if (m_pReliceLoad != null)
        {
            m_pReliceLoad.Release();
        }
        base.Release(destroyType);
    }

    /// <summary>
    /// 属性
    /// </summary>
    public RegisterEvent LoadBGCompleteCallBack
    {
        get
        {
            return loadCompleteCallBack;
        }
        set
        {
            loadCompleteCallBack = value;
        }
    }

    /// <summary>
    /// 设置模型信息
    /// </summary>
    public void SetBgGameObject(Vector3 pos, Vector3 scale, Vector3 rotiation)
    {
        // Nothing changes until the background loadObj exists. Position and scale are local, but
        // the rotation is set in world Euler angles.
        if (loadObj != null)
        {
            loadObj.gameCObject.transform.localPosition = pos;
            loadObj.gameCObject.transform.localScale = scale;
            loadObj.gameCObject.transform.eulerAngles = rotiation;
        }
    }
}
