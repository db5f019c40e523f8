/*
 * Drives the local player in the home area. A mouse release is raycast into the scene, the hit NPC
 * becomes the target, and the player walks to it on the nav mesh while a ground ring marks it.
 * Each Update checks the horizontal distance to the target; inside the NPC's event distance the
 * player idles and CheckIsNpc runs the NPC's story, menu or one-time reward. The player also owns
 * a fighting companion: ReloadMercenary starts its model load, callbacks add its animator and two
 * weapons, MercenaryUpdate makes it chase or stop each frame, and DestroyMercenary tears it all
 * down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CPlayer : CBaseHomeAvatar
{
    /// <summary>
    /// Handle of the ground ring under the targeted NPC; 0 means no ring is shown.
    /// </summary>
    private uint m_npcSelectParticle = 0;
    public Vector3 m_selectNpcPosition;
    /// <summary>
    /// Set once a ring load has started for the current target, so the per-frame check does not
    /// create a new ring every frame.
    /// </summary>
    private bool m_bIsLoadParticle = false;
    /// <summary>
    /// True while the player walks toward a clicked NPC that is still out of reach.
    /// </summary>
    public bool isClickNpc = false;
    /// <summary>
    /// Name of the NPC the current ring was made for; it is compared with the target's name to
    /// decide whether to keep or replace the ring.
    /// </summary>
    private string tempNpcIdStr = string.Empty;
    /// <summary>
    /// Root object of the clicked NPC; null when no NPC is targeted.
    /// </summary>
    private GameObject mAgentObj;
    private CObject m_mercenaryObj;
    private CObject m_pMercenaryLeftWeaponObject;
    private CObject m_pMercenaryRightWeaponObject;
    private NavMeshAgent m_pMercenaryNma;
    private CAnimator m_pMercenaryAnimator;
    private MercenaryData m_mercenaryData;
    /// <summary>
    /// Horizontal reach at which the clicked NPC's event fires; it is 4 unless the NPC's config
    /// gives an EventDistance.
    /// </summary>
    private float m_selectNpcDistance;
    /// <summary>
    /// Invoked only when the reached NPC opens a menu.
    /// </summary>
    private Action m_clickNpcCallback;

    public CPlayer()
    {
    }

    protected override void LoadAvatarCompleted(GameObject o, params object[] args)
    {
        base.LoadAvatarCompleted(o, args);
        // 调camera位置
        InitFollowCamera(eCAMERAFOLLOW.DIRECT, true);
        SingletonBehaviour<ClientMain>.GetInst().SetGameState(eGameState.Home);
        SingletonObject<CMusicManager>.GetInst().FollowObj = o;
        SingletonObject<RainOrSnow>.GetInst().StartRain(m_myTrans, SingletonObject<CCamera>.GetInst().GetCameraObj().transform);
        // If a companion is set to fight, it spawns beside the freshly loaded player.
        MercenaryData data = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
        if (data != null)
        {
            ReloadMercenary(data);
        }
    }

    public void InitFollowCamera(eCAMERAFOLLOW type, bool resetFOV)
    {
        SceneInfoContent sceneEffectInfo = SingletonObject<HomeScene>.GetInst().SceneLoaderInfo;
        if (sceneEffectInfo != null)
        {
            // The camera follows the player's loaded object, so nothing happens before the model
            // exists.
            if (m_pObject != null && m_pObject.gameCObject != null)
                SingletonObject<CCamera>.GetInst().SetCameraEffect((uint)sceneEffectInfo.CameraID, null, null, m_pObject.gameCObject, type, true, resetFOV);
        }
    }

    public override void Update()
    {
        base.Update();

        // Arrival check for a click-walk. The ring is refreshed, and once the horizontal distance
        // drops to the NPC's reach the player idles and the NPC's event runs once, because the
        // flag and the target are then cleared.
        if (isClickNpc && mAgentObj != null)
        {
            CheckIsSelectNpc();
            if (Common.GetHorizontalDis(mAgentObj.transform.position, m_myTrans.position) <= m_selectNpcDistance)
            {
                EnterState(eActionState.Idle);
                isClickNpc = false;
                CheckIsNpc(mAgentObj);
                mAgentObj = null;
            }
        }

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            this.OnMouseUp();
        }

        MercenaryUpdate();

        if (Input.GetKeyUp(KeyCode.W) ||
            Input.GetKeyUp(KeyCode.S) ||
            Input.GetKeyUp(KeyCode.A) ||
            Input.GetKeyUp(KeyCode.D) ||
            Input.GetKeyUp(KeyCode.LeftArrow) ||
            Input.GetKeyUp(KeyCode.RightArrow) ||
            Input.GetKeyUp(KeyCode.UpArrow) ||
            Input.GetKeyUp(KeyCode.DownArrow))
        {
            // Releasing a move key during a click-walk reruns the click handling at the current
            // pointer position; a running player also drops back to the home idle state.
            if (isClickNpc)
                this.OnMouseUp();
            if (m_stateMgr.GetActionState() == eActionState.RunInHome)
                EnterState(eActionState.IdelInHome);
        }
    }

    private void OnMouseUp()
    {
        // Clicks are ignored while the guide runs.
        if (SingletonObject<GuideManager>.GetInst().IsGuide)
            return;

        // A release over the NGUI interface never selects an NPC; in the Home game state it also
        // cancels the current walk.
        if (SingletonObject<UIManager>.GetInst().MouseInNGUI())
        {
            if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
            {
                StopStep();
            }
            return;
        }

        if (!SingletonObject<HomeMainMediator>.GetInst().IsOpen)
            return;

        UnityEngine.Camera camera = SingletonObject<CCamera>.GetInst().GetCamera();
        Ray ray = camera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        RaycastHit hit;
        // Only colliders within 1000 units on the mask's layers count as NPC hits; a miss cancels
        // the target and removes the ring.
        if (UnityEngine.Physics.Raycast(ray, out hit, 1000, 16384))
        {
            ClickNpc(hit.transform.gameObject, null);
        }
        else
        {
            isClickNpc = false;
            mAgentObj = null;
            ReleaseSelectNpcParticle();
        }
    }

    public void ClickNpc(GameObject o, Action callback)
    {
        m_clickNpcCallback = callback;
        // The target point is the NPC's position snapped onto the nav mesh; the path to it is
        // computed only to check whether it is complete.
        Vector3 targetPosition = Common.NavSamplePosition(o.transform.position);
        // The root object carries the NPC id as its name, which is parsed below to find the NPC's
        // reach.
        mAgentObj = o.transform.root.gameObject;
        NavMeshPath path = new NavMeshPath();
        m_nma.enabled = true;
        m_nma.CalculatePath(targetPosition, path);
        Vector3 tempV3 = mAgentObj.transform.position;

        CheckIsSelectNpc();

        m_selectNpcDistance = 4f;
        int id = MyConvert_Convert.ToInt32(mAgentObj.name);
        HomeNPCContent content = HolderManager.m_HomeNPCHolder.GetStaticInfo(id);
        if (content != null)
            m_selectNpcDistance = content.EventDistance;
        // Example: with EventDistance 3, an NPC 2.5 units away fires at once; at 6 units the
        // player walks, and Update fires the event on arrival.
        if (Common.GetHorizontalDis(tempV3, m_myTrans.position) <= m_selectNpcDistance)
        {
            EnterState(eActionState.Idle);
            isClickNpc = false;
            CheckIsNpc(mAgentObj);
            mAgentObj = null;
        }
        else
        {
            isClickNpc = true;
            // When the path reaches only part of the way, no destination is set. The flag stays
            // on, though, so the event still fires if the player comes within reach some other
            // way.
            if (path.status != NavMeshPathStatus.PathPartial)
            {
                uint myid = 0;
                uint.TryParse(mAgentObj.name, out myid);
                m_selectNpcPosition = targetPosition;
                SetDestPosition(targetPosition);
            }
        }
    }

    /// <summary>
    /// Cancels a walk: the target and the ring are removed, the agent stops and the player idles;
    /// isClickNpc keeps its value.
    /// </summary>
    public void StopStep()
    {
        mAgentObj = null;
        StopNavMeshAgent();
        ReleaseSelectNpcParticle();
        EnterState(eActionState.Idle);
    }

    private void CheckIsSelectNpc()
    {
        // Keeps the ring if it already belongs to the current target; otherwise removes it and
        // lets one new ring load at the target's position.
        if (m_npcSelectParticle != 0)
        {
            //有值不为0,且npc此时点对话
            if (mAgentObj != null && mAgentObj.name == this.tempNpcIdStr)
            {
                return;
            }
            else
            {
                CParticle particle = SingletonObject<CParticleManager>.GetInst().GetParticle(m_npcSelectParticle);
                if (particle != null)
                    particle.Remove();
                m_npcSelectParticle = 0;
                m_bIsLoadParticle = false;
            }
        }
        if (!m_bIsLoadParticle)
        {
            m_bIsLoadParticle = true;
            if (mAgentObj != null)
            {
                this.tempNpcIdStr = mAgentObj.name;
                LoadSelectNpcEffect(mAgentObj.transform.position);
            }
        }
    }

    public void ReleaseSelectNpcParticle()
    {
        // Does nothing when no ring exists; otherwise removes it and clears the load flag so the
        // next target gets a new ring.
        if (m_npcSelectParticle != 0)
        {
            CParticle particle = SingletonObject<CParticleManager>.GetInst().GetParticle(m_npcSelectParticle);
            if (particle != null)
                particle.Remove();
            m_npcSelectParticle = 0;
            m_bIsLoadParticle = false;
        }
    }

    private void LoadSelectNpcEffect(Vector3 npcpos)
    {
        m_npcSelectParticle = SingletonObject<CParticleManager>.GetInst().CreateGroundEffect(70000102, npcpos, Vector3.zero, false);
    }

    private void CheckIsNpc(GameObject targetObj)
    {
        // While the UI is locked, reaching an NPC does nothing.
        if (SingletonObject<UIManager>.GetInst().IsLocked)
            return;
        //点击NPC
        CHomeNpc homeNpc = SingletonObject<CHomeNpc>.GetInst();
        // Each configured NPC is matched by comparing its id string with the object's name; a null
        // object ends the whole scan, and a key of 0 is skipped.
        foreach (KeyValuePair<int, HomeNPCContent> kvp in homeNpc.NpcLoaderDic)
        {
            if (targetObj == null)
                return;
            if (kvp.Key == 0)
                continue;
            if (kvp.Key.ToString() == targetObj.name)
            {
                // When the main story claims this NPC, that story runs instead, and everything
                // below, including the reward, is skipped for it.
                if (SingletonObject<MainStoryManager>.GetInst().CheckMainStory(kvp.Key, this.StoryOver))
                    continue;
                //是剧情触发
                if (kvp.Value.StroyIDs.Count > 1)
                {
                    // StroyIDs holds an inclusive range: [101, 103] gives 101, 102 and 103. With
                    // the SnowJoke flag set and CheckFuwenEffect for SnowJoke returning 1, the
                    // Jokes range is added too, and one id is picked uniformly.
                    List<int> storyIds = new List<int>();
                    for (int i = kvp.Value.StroyIDs[0]; i < kvp.Value.StroyIDs[1] + 1; i++)
                        storyIds.Add(i);
                    if (kvp.Value.SnowJoke == 1 && SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.SnowJoke) == 1)
                    {
                        for (int i = kvp.Value.Jokes[0]; i < kvp.Value.Jokes[1] + 1; i++)
                        {
                            storyIds.Add(i);
                        }
                    }
                    int index = UnityEngine.Random.Range(0, storyIds.Count);
                    SingletonObject<CStoryManage>.GetInst().SetInitStoryEffect((uint)(storyIds[index]), this.StoryOver, null);
                }
                else if (kvp.Value.ShowKTPlay == 1)
                {
                    // These outcomes exclude each other and are tried in order: a story range
                    // first, then the KTPlay view, then a menu when UiName is not "0".
                    KTPlay.Show();
                }
                else if (!kvp.Value.UiName.Equals("0"))
                {
                    //是点击触发,只有点击触发才可以打开
                    if (m_clickNpcCallback != null)
                        m_clickNpcCallback();
                    SingletonObject<NpcUIManager>.GetInst().OpenNpcUI((uint)kvp.Key);
                }

                //点击触发砸蛋
                if (!SingletonObject<AvatarDataManager>.GetInst().ForverData.HasGetEgg(kvp.Key))
                {
                    // The reward check runs after any of those outcomes. EventArg[0] is the item
                    // id, also looked up for the message, and EventArg[1] is the amount passed to
                    // the item, the award display and the text.
                    if (kvp.Value.ClickEvent == 1)
                    {
                        ItemData data = SingletonObject<ItemManager>.GetInst().AddItem(kvp.Value.EventArg[0], kvp.Value.EventArg[1], string.Empty);
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(data.ItemID, data.Quality, kvp.Value.EventArg[1]);
                        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(kvp.Value.EventArg[0]);
                        if (itemContent != null)
                        {
                            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton,
                                Common.GetTextS(4600017, kvp.Value.EventArg[1], Common.GetText(itemContent.Name)), null);
                        }
                    }
                    // An egg entry carrying this NPC's id is added whether or not ClickEvent is 1,
                    // followed by the optional EventAction.
                    EggData eggData = new EggData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.Egg));
                    eggData.HomeNpcID = kvp.Key;
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.AddEgg(eggData, true);
                    if (!kvp.Value.EventAction.Equals("0"))
                    {
                        homeNpc.PlayAction(kvp.Key, kvp.Value.EventAction);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs when a story ends: it reopens the home UI and redraws the NPC and companion names.
    /// </summary>
    private void StoryOver(params object[] args)
    {
        SingletonObject<HomeMainMediator>.GetInst().Open();
        SingletonObject<CHomeNpc>.GetInst().InitNpcName();
        SingletonObject<MercenaryNameMediator>.GetInst().Open();
    }

    private bool CheckAbsDistance()
    {
        // Idles the player and returns true when it is within reach of the stored target point.
        if (Common.GetHorizontalDis(m_selectNpcPosition, m_myTrans.position) <= m_selectNpcDistance)
        {
            EnterState(eActionState.Idle);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ReloadMercenary(MercenaryData data)
    {
        // The data is stored before the old companion is destroyed, so the load callback reads the
        // new data; null data or a missing config only removes the companion.
        m_mercenaryData = data;

        DestroyMercenary();

        if (data == null)
        {
            return;
        }

        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return;
        }

        MonsterModelContent model = HolderManager.m_MonsterModelHolder.GetStaticInfo(content.ModelID);
        if (model == null)
        {
            return;
        }

        m_mercenaryObj = new CObject(model.Path);
        m_mercenaryObj.Name = model.Path;
        m_mercenaryObj.CallBack = LoadMercenaryCompleted;
        m_mercenaryObj.IsMemoryFactory = true;
        m_mercenaryObj.ObjectType = eObjectType.Monster;
        // The companion spawns 4 units behind the player, facing the same way.
        m_mercenaryObj.BornPosition = transform.position - (transform.forward * 4);
        m_mercenaryObj.BornRotation = transform.rotation;
        m_mercenaryObj.Layer = 0;
        m_mercenaryObj.LoadObject();
    }

    private void LoadMercenaryCompleted(GameObject o, params object[] args)
    {
        if (m_mercenaryData == null)
        {
            return;
        }

        // The config is looked up again because the data may have been cleared or changed while
        // the model loaded.
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryData.MercenaryID);
        if (content == null)
        {
            return;
        }

        MonsterModelContent model = HolderManager.m_MonsterModelHolder.GetStaticInfo(content.ModelID);
        if (model == null)
        {
            return;
        }

        m_pMercenaryNma = o.GetComponent<NavMeshAgent>();
        if (null == m_pMercenaryNma)
        {
            // An added agent gets zero radius and height and high acceleration and turning, so it
            // follows tightly; an agent that already exists keeps its own settings.
            m_pMercenaryNma = o.AddComponent<NavMeshAgent>();
            m_pMercenaryNma.radius = 0f;    //自动寻路相关参数
            m_pMercenaryNma.height = 0f;    //自动寻路相关参数
            m_pMercenaryNma.acceleration = 360f;    //自动寻路相关参数
            m_pMercenaryNma.angularSpeed = 360f;    //自动寻路相关参数
        }
        m_pMercenaryNma.enabled = true;
        // The companion is snapped onto the nav mesh so its agent starts on a valid point.
        o.transform.position = Common.NavSamplePosition(o.transform.position);
        Transform followTarget = o.transform.Find("FollowObject");
        if (followTarget != null)
        {
            // A child agent under FollowObject is switched off, so only the root agent moves the
            // companion.
            NavMeshAgent childNav = followTarget.GetComponent<NavMeshAgent>();
            if (childNav != null)
            {
                childNav.enabled = false;
            }
        }

        MuoseSpin spin = o.GetComponent<MuoseSpin>();
        if (spin != null)
        {
            spin.enabled = false;
        }

        Transform shadow = o.transform.FindChild("shadow");
        if (shadow)
        {
            shadow.transform.localPosition = Vector3.zero;
        }

        // The companion stays hidden until LoadMercenaryAcnimatorCtrl assigns its controller and
        // shows it.
        o.SetActive(false);
        LoadHelp.LoadObject(string.Empty, model.AniPath, ThreadPriority.High, LoadMercenaryAcnimatorCtrl);

        Rigidbody[] rigidbodys = o.GetComponentsInChildren<Rigidbody>(true);
        // Child rigidbodies, except the root and the trigger objects, become kinematic with
        // collisions off, so physics does not drive the bones.
        for (int i = 0, max = rigidbodys.Length; i < max; i++)
        {
            Rigidbody rigidbody = rigidbodys[i];
            if (rigidbody.transform == o.transform)
                continue;
            string name = rigidbody.transform.name;
            if (name.Equals("TriggerObject") || name.Equals("TriggerRange"))
                continue;
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
        }

        UpdateMercenaryWeapon(content.WeaponID);

        SingletonObject<MercenaryNameMediator>.GetInst().SetName(m_mercenaryData, o);
    }

    private void LoadMercenaryAcnimatorCtrl(string interim, UnityEngine.Object asset)
    {
        // m_pMercenaryAnimator is created only here, so MercenaryUpdate does nothing until this
        // runs; the speed is applied last because it needs that animator.
        GameObject go = (GameObject)asset;
        Animator goAnimator = go.GetComponent<Animator>();
        if (goAnimator == null)
        {
            MyLog.LogError(" can not find animator source: " + go.name);
            return;
        }
        if (m_mercenaryObj == null || m_mercenaryObj.gameCObject == null)
            return;
        Animator animator = m_mercenaryObj.gameCObject.GetComponent<Animator>();
        animator.runtimeAnimatorController = goAnimator.runtimeAnimatorController;
        animator.applyRootMotion = false;
        animator.enabled = true;

        m_mercenaryObj.gameCObject.SetActive(true);

        m_pMercenaryAnimator = new CAnimator(animator);

        UpdataMercenarySpeed();
    }

    public void UpdataMercenarySpeed()
    {
        if (m_mercenaryData == null)
        {
            return;
        }

        if (null == m_pMercenaryNma)
        {
            return;
        }

        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryData.MercenaryID);
        if (content == null)
            return;

        stCharacterCard card = SingletonObject<MercenaryManager>.GetInst().GetCard(m_mercenaryData, 1);
        // Example: ATTR_SPEED 1.2 and MoveSpeed 5 give an agent speed of 6 and an animation speed
        // of 1.2.
        m_pMercenaryNma.speed = (float)(card.GetAttr(EnumAttr.ATTR_SPEED) * content.MoveSpeed);
        m_pMercenaryAnimator.Speed = (float)card.GetAttr(EnumAttr.ATTR_SPEED);
    }

    private void UpdateMercenaryWeapon(int weaponid)
    {
        EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(weaponid);
        if (content != null)
        {
            // ModelPath must hold two entries: the first is the left-hand weapon and the second
            // the right. "0" means no weapon on that side, and a new weapon destroys the old one
            // first.
            List<string> paths = content.ModelLoader.ModelPath;

            if (!paths[0].Equals("0"))
            {
                if (m_pMercenaryLeftWeaponObject != null)
                    m_pMercenaryLeftWeaponObject.DestroyGameObject(eObjectDestroyType.Memory);
                m_pMercenaryLeftWeaponObject = new CObject(paths[0]);
                m_pMercenaryLeftWeaponObject.CallBack = LoadMercenaryLeftWeaponCompleted;
                m_pMercenaryLeftWeaponObject.IsMemoryFactory = true;
                m_pMercenaryLeftWeaponObject.ObjectType = eObjectType.Weapon;
                m_pMercenaryLeftWeaponObject.LoadObject();
            }
            if (!paths[1].Equals("0"))
            {
                if (m_pMercenaryRightWeaponObject != null)
                    m_pMercenaryRightWeaponObject.DestroyGameObject(eObjectDestroyType.Memory);
                m_pMercenaryRightWeaponObject = new CObject(paths[1]);
                m_pMercenaryRightWeaponObject.CallBack = LoadMercenaryRightWeaponCompleted;
                m_pMercenaryRightWeaponObject.IsMemoryFactory = true;
                m_pMercenaryRightWeaponObject.ObjectType = eObjectType.Weapon;
                m_pMercenaryRightWeaponObject.LoadObject();
            }
        }
    }

    private void LoadMercenaryLeftWeaponCompleted(GameObject o, params object[] args)
    {
        if (null == o)
        {
            return;
        }

        // The weapon is parented to the bone at zero offset, no rotation and unit scale, so it
        // sits exactly at the bone's origin.
        o.transform.parent = Common.GetBone(m_mercenaryObj.transform, "Bip01 Prop2");
        o.transform.localPosition = Vector3.zero;
        o.transform.localRotation = Quaternion.identity;
        o.transform.localScale = Vector3.one;
    }

    private void LoadMercenaryRightWeaponCompleted(GameObject o, params object[] args)
    {
        if (null == o)
        {
            return;
        }

        o.transform.parent = Common.GetBone(m_mercenaryObj.transform, "Bip01 Prop1");
        o.transform.localPosition = Vector3.zero;
        o.transform.localRotation = Quaternion.identity;
        o.transform.localScale = Vector3.one;
    }

    public void DestroyMercenary()
    {
        // This also runs before every reload; each part is checked for null, so parts that never
        // loaded are skipped.
        if (m_mercenaryObj != null)
        {
            m_mercenaryObj.DestroyGameObject(eObjectDestroyType.Memory);
            m_mercenaryObj = null;
        }
        if (m_pMercenaryLeftWeaponObject != null)
        {
            m_pMercenaryLeftWeaponObject.DestroyGameObject(eObjectDestroyType.Memory);
            m_pMercenaryLeftWeaponObject = null;
        }
        if (m_pMercenaryRightWeaponObject != null)
        {
            m_pMercenaryRightWeaponObject.DestroyGameObject(eObjectDestroyType.Memory);
            m_pMercenaryRightWeaponObject = null;
        }
        if (null != m_pMercenaryNma)
            m_pMercenaryNma.enabled = false;
        // Clearing the animator stops MercenaryUpdate until a new one loads.
        m_pMercenaryAnimator = null;
        SingletonObject<MercenaryNameMediator>.GetInst().ClearName();
    }

    private void MercenaryUpdate()
    {
        if (m_mercenaryObj == null)
            return;

        if (m_pMercenaryAnimator == null)
            return;
        m_pMercenaryAnimator.Update();


        //追逐玩家
        float distance = Common.Get2DVecter3Length(m_mercenaryObj.Position, m_myTrans.position);
        if (distance > 5.0f)
        {
            m_pMercenaryNma.SetDestination(m_myTrans.position);
            m_pMercenaryAnimator.PlayAction("run", m_pMercenaryAnimator.Speed);
        }
        else if (distance <= 4.0f)
        {
            m_pMercenaryNma.Stop();
            m_pMercenaryAnimator.PlayAction("idle", 1, false, null, 0.1F);
        }
    }

    public override void Release(eObjectDestroyType type)
    {
        // The companion is removed along with the player.
        base.Release(type);
        this.DestroyMercenary();
    }
}
