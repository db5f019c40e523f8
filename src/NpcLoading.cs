/*
 * Loads an NPC model, its animator controller and up to two weapons in steps. CreatNpc looks up
 * the paths in one of three data tables, chosen by npcType, and queues them for preloading.
 * PreloadCompleted then creates the avatar through a CObject whose callback, LoadNpcCompleted,
 * sets up the body. That callback starts the animator load and the weapon loads, and the weapon
 * callbacks attach each weapon to a hand bone. Release destroys everything and sets m_bDeleted, so
 * weapon callbacks that arrive late do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 加载NPC
/// </summary>
public class NpcLoading : StageLoading
{
    //NPC的主体
    public GameObject avatarObj;
    //是否删除了自己：因为有的时候，销毁了语音朗读和插件才加载完成
    private bool m_bDeleted = false;
    //Npc id
    private uint npcId;
    //Npc model path
    private string m_modelPath;

    /// <summary>
    /// CreatNpc sets this to 0 for every NPC type.
    /// </summary>
    protected uint uiClothId;
    /// <summary>
    /// Read by SetWeaponPath during preload and again by LoadWeaponTexture after the avatar exists.
    /// </summary>
    protected uint uiWeaponId;
    /// <summary>
    /// Filled by SetWeaponPath and queued for preload next to the model and animator paths.
    /// </summary>
    private string m_leftWeaponPath;
    private string m_rightWeaponPath;

    //avatar loader
    protected CObject avatarLoad;
    //右手武器
    protected CObject weaponRight;
    //左手武器
    protected CObject weaponLeft;

    public NpcLoading(bool bLoop, bool blimit = true) : base(bLoop, blimit, false)
    {
        m_bDeleted = false;
    }

    /// <summary>
    /// 创建NPC
    /// </summary>
    /// <param name="id">npc ID</param>
    public void CreatNpc(uint id, byte npcType = 0)
    {
        Vector3 jumpNpc = Vector3.zero;
        // Cleared so that an id missing from its table leaves an empty model path, which
        // PreloadCompleted logs as an error instead of loading.
        m_modelPath = string.Empty;

        npcId = id;
        // Type 0 takes its paths straight from the home NPC table and has no weapon. Type 1 finds
        // its model through ModelID, and type 2 through ModelLoader. Any other type, or an id that
        // is not found, clears only m_modelPath and leaves m_animatorPath and uiWeaponId as they
        // were.
        if (npcType == 0)
        {
            HomeNPCContent NpcData = HolderManager.m_HomeNPCHolder.GetStaticInfo(id);
            if (NpcData != null)
            {
                m_modelPath = NpcData.ResPath;
                m_animatorPath = NpcData.AnimatorPath;

                uiClothId = 0;
                uiWeaponId = 0;
            }
        }
        else if (npcType == 1)
        {
            MercenaryContent NpcData = HolderManager.m_MercenaryHolder.GetStaticInfo(id);
            if (NpcData != null)
            {
                MonsterModelContent mons = HolderManager.m_MonsterModelHolder.GetStaticInfo(NpcData.ModelID);
                if (mons != null)
                {
                    m_modelPath = mons.Path;
                    m_animatorPath = mons.AniPath;
                }
                uiClothId = 0;
                uiWeaponId = (uint)NpcData.WeaponID;
            }
        }
        else if (npcType == 2)
        {
            MonsterContent NpcData = HolderManager.m_MonsterHolder.GetStaticInfo(id);
            if (NpcData != null)
            {
                MonsterModelContent mons = NpcData.ModelLoader;
                if (mons != null)
                {
                    m_modelPath = mons.Path;
                    m_animatorPath = mons.AniPath;
                }
                uiClothId = 0;
                uiWeaponId = (uint)NpcData.WeaponID;
            }
        }

        // The weapon paths must be set before they are queued below.
        SetWeaponPath(uiWeaponId);

        // AddStart and AddOver bracket the queued paths, in the order model, animator, left
        // weapon, right weapon.
        AddStart();

        AddLoadState(m_modelPath);
        AddLoadState(m_animatorPath);
		AddLoadState(m_leftWeaponPath);
		AddLoadState(m_rightWeaponPath);

        AddOver();
    }

    void SetWeaponPath(uint uiWeaponID)
    {
        // The lookup uses the field uiWeaponId. CreatNpc passes that same field, so the two match.
        EquipContent EquipData = HolderManager.m_EquipHolder.GetStaticInfo(uiWeaponId);

        if (EquipData != null)
        {
            List<string> m_weaponPath = EquipData.ModelLoader.ModelPath;

            // Both hands are set only when there are exactly two model paths. With one path, for
            // example, the earlier left and right paths stay as they were.
            if (m_weaponPath.Count == 2)
            {
                m_leftWeaponPath = m_weaponPath[0];
                m_rightWeaponPath = m_weaponPath[1];
            }
        }
        else
        {
            m_leftWeaponPath = string.Empty;
            m_rightWeaponPath = string.Empty;
        }
    }

    /// <summary>
    /// 资源加载完成
    /// </summary>
    public override void PreloadCompleted()
    {
        // Without a model path no avatar is created, so the animator and the weapons are never
        // loaded either.
        if (!string.IsNullOrEmpty(m_modelPath))
        {
            avatarLoad = new CObject(m_modelPath);
            avatarLoad.CallBack = LoadNpcCompleted;
            avatarLoad.IsMemoryFactory = true;
            avatarLoad.ObjectType = eObjectType.Monster;
            // Layer 11 is used for the avatar and for both weapons.
            avatarLoad.Layer = 11;
            avatarLoad.LoadObject();
        }
        else
        {
            MyLog.LogError("path is null.");
        }
    }

    /// <summary>
    /// Npc资源加载完毕
    /// </summary>
    public virtual void LoadNpcCompleted(GameObject npc, params object[] args)
    {
        if (npc == null)
        {
			return;
		}

		avatarObj = npc;
		
		// GetParent comes from the base class.
		npc.transform.parent = GetParent;

        //关掉刚体的碰撞
        Rigidbody[] rg = avatarObj.GetComponentsInChildren<Rigidbody>(true);
        if (rg != null)
        {
            for (int i = 0, count = rg.Length; i < count; ++i)
            {
                Rigidbody ri = rg[i];
                // The rigidbody named like the root object is skipped, so it keeps its settings.
                // Every other child body becomes kinematic and stops detecting collisions.
                if (ri.name == avatarObj.transform.name)
                {
                    continue;
                }

                ri.isKinematic = true;
                ri.detectCollisions = false;
            }
        }

        CharacterController cControl = npc.GetComponent<CharacterController>();
        if (cControl != null)
        {
            cControl.enabled = true;
        }

        DynamicShader.ReplaceUnSupportShader(npc);

        //播放动作
        if (!string.IsNullOrEmpty(m_animatorPath) && !m_animatorPath.Equals("0"))
        {
            npc.SetActive(false);
            LoadHelp.LoadObject(string.Empty, m_animatorPath, ThreadPriority.Normal, LoadNpcAcnimatorCtrl, false);
        }

        // Weapons are requested only after avatarObj is set, because both weapon callbacks return
        // early without it.
        LoadWeaponTexture(uiWeaponId);
    }

	void LoadWeaponTexture (uint weaponID)
	{
        EquipContent EquipData = null;
        EquipData = HolderManager.m_EquipHolder.GetStaticInfo(weaponID);
        if (EquipData == null)
        {
            return;
        }

        List<string> weaponPath = EquipData.ModelLoader.ModelPath;
        // Two paths load a left and a right weapon. Any other count loads only the first entry, as
        // the left weapon.
        if (weaponPath.Count == 2)
        {
            LoadWeapon(true, weaponPath[0]);
            LoadWeapon(false, weaponPath[1]);
        }
        else
        {
            LoadWeapon(true, weaponPath[0]);
        }
	}
	
	/// <summary>
	/// load weapon
	/// </summary>
	public void LoadWeapon(bool left, string path)
	{
		// "0" marks a hand with no weapon.
		if (path.Equals("0"))
		{
			return;
		}

		if (left)
		{
			// A weapon already on this hand is destroyed to memory before the new one is created.
			if (weaponLeft != null)
			{
                weaponLeft.DestroyGameObject(eObjectDestroyType.Memory);
			}

            weaponLeft = new CObject(path);
            weaponLeft.CallBack = LoadWeaponLeftCompleted;
            weaponLeft.IsMemoryFactory = true;
            weaponLeft.ObjectType = eObjectType.Weapon;
            weaponLeft.Layer = 11;
            weaponLeft.LoadObject();
		}
		else
		{
			if (weaponRight != null)
			{
                weaponRight.DestroyGameObject(eObjectDestroyType.Memory);
			}

            weaponRight = new CObject(path);
            weaponRight.CallBack = LoadWeaponRightCompleted;
            weaponRight.IsMemoryFactory = true;
            weaponRight.ObjectType = eObjectType.Weapon;
            weaponRight.Layer = 11;
            weaponRight.LoadObject();
		}
	}
	
	public virtual void LoadWeaponLeftCompleted (GameObject weapon ,params object[] args)
	{
		// If the avatar is missing, or Release has already run, the loaded weapon is left
		// unparented.
		if (avatarObj == null)
		{
			return;
		}

        if (m_bDeleted)
        {
            return;
        }

		// The left weapon prefers the "Bip01 Prop2" bone. The right weapon prefers "Bip01 Prop1",
		// and each falls back to the other.
		Transform tranform_point = Common.GetBone(avatarObj.transform, "Bip01 Prop2");
		
		//找不到就放在右手
		if(tranform_point == null)
		{
			tranform_point = Common.GetBone(avatarObj.transform, "Bip01 Prop1");
		}
		
		if (null == weapon)
		{
			return;
		}

		weapon.transform.parent = tranform_point;
		
		// Zeroing the local transform puts the weapon exactly on the bone's position and rotation.
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localRotation = Quaternion.identity;
		weapon.transform.localScale = Vector3.one;

		DynamicShader.ReplaceUnSupportShader(weapon);
	}

	public virtual void LoadWeaponRightCompleted (GameObject weapon ,params object[] args)
	{
        if (avatarObj == null)
        {
            return;
        }

        if (m_bDeleted)
        {
            return;
        }
		
		Transform tranform_point = Common.GetBone(avatarObj.transform, "Bip01 Prop1");
		
		//找不到就放在左手
		if(tranform_point == null)
		{
			tranform_point = Common.GetBone(avatarObj.transform, "Bip01 Prop2");
		}
		
		if (null == weapon)
		{
			return;
		}

		weapon.transform.parent = tranform_point;
		
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localRotation = Quaternion.identity;
		weapon.transform.localScale = Vector3.one;

		DynamicShader.ReplaceUnSupportShader(weapon);
	}

    private void LoadNpcAcnimatorCtrl(string interim, Object asset)
    {
        // The loaded asset is expected to be a prefab whose Animator supplies the controller.
        GameObject anim = (GameObject)asset;
        if (anim == null)
        {
            MyLog.Log("load npc faild" + m_modelPath);
            return;
        }

        Animator animator = anim.GetComponent<Animator>();
        if (null == animator)
        {
            MyLog.LogError(" can not find animator source: " + anim.name);
            return;
        }

        if (null == avatarObj)
        {
            MyLog.LogError(" can not find avatarObj ");
            return;
        }

        // Only the controller is copied onto the NPC's own Animator, with root motion switched
        // off.
        Animator npcAnimator = avatarObj.GetComponent<Animator>();
        npcAnimator.applyRootMotion = false; // 动作应用位置
        npcAnimator.runtimeAnimatorController = animator.runtimeAnimatorController;

        if (avatarObj != null)
        {
            avatarObj.SetActive(true);
        }

        // myAnimator comes from the base class. It is replaced here and starts on the "idle"
        // action.
        myAnimator = new CAnimator(npcAnimator, 0);
        myAnimator.PlayAction("idle", 1f, false, null, 0.05f);
    }

    public override void Release(eObjectDestroyType destroyType = eObjectDestroyType.Memory)
    {
        //释放Avatar
        if (avatarLoad != null)
        {
            avatarLoad.DestroyGameObject(destroyType);
        }

        //释放左右武器
        if (weaponLeft != null)
        {
            weaponLeft.DestroyGameObject(destroyType);
        }

        if (weaponRight != null)
        {
            weaponRight.DestroyGameObject(destroyType);
        }

        // Cleared before base.Release so the NPC's animator wrapper is dropped along with its
        // objects.
        myAnimator = null;

        //释放资源目录
        base.Release(destroyType);

        // Set last. Weapon callbacks check it and return early if they arrive after the release.
        m_bDeleted = true;
    }
}
