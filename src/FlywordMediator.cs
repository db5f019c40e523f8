/*
 * Shows battle feedback over characters: numeric damage, heal and critical words and miss words
 * built from pooled FlywordFactory objects, gold pickup labels animated by a FlyWordControl,
 * dropped-item components, and the after-battle step. preload fills m_flywordDict with digit, sign
 * and word textures keyed by a prefix plus a character. GetFlywordObj later looks textures up
 * under the same keys, so a part of a word gets its texture only once that texture is stored.
 * CreateFlyword and CreateWordType pick a FlyWordType, GetFlyWord splits the value into digits,
 * and GetFlywordObj lays them out across the pooled object's mesh renderers. Each word then gets
 * an animator component whose completion callback returns the object to the factory.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlywordMediator : BillboardMediator
{
    private UIAtlas wordAtlas;
    /// <summary>
    /// FlyWordControl of the most recent gold pickup panel. GetSpriteName and GetGoldItem act on
    /// it, so CreateGetGold must set it before they run.
    /// </summary>
    private FlyWordControl control;
	private CSprite hitType;
	private CSprite resultSprite;
	private CSprite m_csLoseSprite;
	private CSprite goldSprite;
	private CLabel goldText;
	private bool m_bIsWon;
    /// <summary>
    /// Parent object of the result sprite; AddEvent hides it.
    /// </summary>
    private GameObject rusultComponent;
	private GameObject m_goLoseComponent;
    /// <summary>
    /// Created by RoleCirtedTyp on its first call and restarted with 1 each time it has expired.
    /// </summary>
    public Timer cirtParticle;
    /// <summary>
    /// Textures keyed by the names passed to LoadHelp.LoadObject in preload, for example
    /// flyword_crit7 or flyword_heading+. LoadTexCompleted keeps the first asset that arrives for
    /// each key.
    /// </summary>
    private Dictionary<string, Texture2D> m_flywordDict = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Shared by every GetFlyWord call and cleared at its start, so its contents are valid only
    /// until the next word is built.
    /// </summary>
    private List<int> m_indexList = new List<int>();//用于存储血量伤害数值的每一位（单位/个）

    private List<EquipComponent> equipComponentList = new List<EquipComponent>();
    public delegate void OnFlywordTypeDelegate(FlyWordType tpye = FlyWordType.None);
	public OnFlywordTypeDelegate flywordDelegate;
    private string spriteName = string.Empty;
    /// <summary>
    /// The base receives the panel name, the dynamic component that hosts the words, and the
    /// component prefab names used later with AddItem; CreateGetGold adds component_battlepickgold
    /// items from this list.
    /// </summary>
    public FlywordMediator():base("panel_ui_flyword","(DynamicComponent)flyword"
        ,new string[]{"component_battlepickgold","(Button)equipcomponent"})
    {

    }

    /// <summary>
    /// The result and lose containers start hidden by deactivating the parents of their sprites.
    /// m_bShowFlyWord starts true and is copied to each animator's Show flag.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();
		resultSprite = panel.GetElementBase("(Sprite)result") as CSprite;
		m_csLoseSprite = panel.GetElementBase("(Sprite)lose") as CSprite;
		m_goLoseComponent = m_csLoseSprite.ElementObj.transform.parent.gameObject;
		m_goLoseComponent.SetActive(false);
        rusultComponent = resultSprite.ElementObj.transform.parent.gameObject;
        rusultComponent.SetActive(false);
        // Container for the EquipComponent items that CreateDropItem creates and Release clears.
        m_equipDynamic = panel.GetElementBase("(DynamicComponent)dropitem") as CDynamicComponent;
        m_bShowFlyWord = true;
        m_bStartUpdate = false;
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        if (IsOpen)
        {
            m_bStartUpdate = false;
        }
    }

    /// <summary>
    /// Requests every texture GetFlywordObj looks up. Each style gets one sign texture keyed with
    /// its prefix plus '-' or '+' and ten digit textures keyed with its prefix plus 0 to 9; the
    /// critical marker and the miss word are added as well.
    /// </summary>
    public void preload()
    {
        // Once any texture has been stored, the whole call does nothing, so the requests are made
        // at most once while the dictionary is non-empty.
        if (m_flywordDict.Count > 0)
        {
            return;
        }
        LoadHelp.LoadObject("flyword_role_damage-", "resources/other/flyword_avatarhit/avatarhit_-.tex", ThreadPriority.Normal, LoadTexCompleted, false, false);
        for (int i = 0; i < 10; ++i )
        {
            LoadHelp.LoadObject("flyword_role_damage" + i, "resources/other/flyword_avatarhit/avatarhit_" + i + ".tex", ThreadPriority.Normal, LoadTexCompleted, false, false);
        }
        LoadHelp.LoadObject("flyword_monster_damage-", "resources/other/flyword_monsterhit/monsterhit_-.tex", ThreadPriority.Normal, LoadTexCompleted, false, false);
        for (int i = 0; i < 10; ++i)
        {
            LoadHelp.LoadObject("flyword_monster_damage" + i, "resources/other/flyword_monsterhit/monsterhit_" + i + ".tex", ThreadPriority.Normal, LoadTexCompleted, false, false);
        }
        LoadHelp.LoadObject("flyword_heading+", "resources/other/flyword_heal/heal_+.tex", ThreadPriority.Normal, LoadTexCompleted, false, false);
        for (int i = 0; i < 10; ++i)
        {
            LoadHelp.LoadObject("flyword_heading" + i, "resources/other/flyword_heal/heal_" + i + ".tex", ThreadPriority.Normal, LoadTexCompleted, false, false);
        }
        LoadHelp.LoadObject("flyword_crit_state", "resources/other/flyword_critical/critical_state.tex", ThreadPriority.Normal, LoadTexCompleted, false, false);
        LoadHelp.LoadObject("flyword_crit-", "resources/other/flyword_critical/critical_-.tex", ThreadPriority.Normal, LoadTexCompleted, false, false);
        for (int i = 0; i < 10; ++i)
        {
            LoadHelp.LoadObject("flyword_crit" + i, "resources/other/flyword_critical/critical_" + i + ".tex", ThreadPriority.Normal, LoadTexCompleted, false, false);
        }
        LoadHelp.LoadObject("flyword_miss", "resources/other/flyword_miss/miss.tex", ThreadPriority.Normal, LoadTexCompleted, false, false);
    }

    /// <summary>
    /// Load callback in which interim is the key given to LoadObject. A later result for an
    /// existing key is dropped, and an asset that is not a Texture2D is stored as null.
    /// </summary>
    private void LoadTexCompleted(string interim, UnityEngine.Object asset)
    {
        if (!m_flywordDict.ContainsKey(interim))
        {
            m_flywordDict.Add(interim, asset as Texture2D);
        }
    }

    /// <summary>
    /// Numeric types get their digits in m_indexList. Dodge and all other types leave it empty,
    /// which GetFlywordObj treats as a text word. A damage of zero also leaves it empty.
    /// </summary>
    private FactoryObject GetFlyWord(long damage, FlyWordType type)
    {
        m_indexList.Clear();
        switch (type)
        {
            case FlyWordType.RoleDamage:
            case FlyWordType.MonsterDamage:
            case FlyWordType.RoleCritDamage:
            case FlyWordType.MonsterCritDamage:
            case FlyWordType.RoleHeading:
                GetIndexList(m_indexList, damage);
                break;
        }
        FactoryObject fo = GetFlywordObj(type, m_indexList);
        return fo;
    }

    //获得位数
    private void GetIndexList(List<int> indexList, long damage)
    {
        // Zero adds nothing, and so does any negative value, because the loop needs damage > 0;
        // SetFlyword passes the absolute value.
        if (damage == 0)
        {
            return;
        }
        if (indexList == null)
        {
            indexList = new List<int>();
        }
        // Digits come out least significant first and are then reversed. For 407 the loop adds 7,
        // 0, 4, and Reverse gives 4, 0, 7.
        while (damage > 0)
        {
            indexList.Add((int)(damage % 10));
            damage /= 10;
        }
        indexList.Reverse();
    }

    /*******
    *
    参数
    　　type		字体样式
    
    　　indexList	从高位到低位的每一位
    ********/
    private FactoryObject GetFlywordObj(FlyWordType type, List<int> indexList)
    {
        // Picks the FlywordFactory pool key for this type; types not listed here keep an empty
        // key.
        string flywordDamage = string.Empty;
        switch (type)
        {
            case FlyWordType.RoleDamage:
            case FlyWordType.MonsterDamage:
                flywordDamage = "Flyword_damage";
                break;
            case FlyWordType.RoleHeading:
                flywordDamage = "Flyword_heal";
                break;
            case FlyWordType.RoleDodgeWord:
            case FlyWordType.MonsterDodgeWord:
                flywordDamage = "Flyword_miss";
                break;
            case FlyWordType.RoleCritDamage:
            case FlyWordType.MonsterCritDamage:
                flywordDamage = "Flyword_crit";
                break;
        }

        FlywordFactory factory = SingletonObject<FlywordFactory>.GetInst();
        // The pooled object goes back through RemoveMemoryObj in OnWordComplete or
        // OnDamageAlphaComplete when its animation ends.
        FactoryObject newFlyword = factory.GetMemoryObj(flywordDamage);

        GameObject obj = newFlyword.obj;
        // Renderers are used in their hierarchy order. Index 0 holds the sign or the whole miss
        // word, 1 the first five digits, 2 any further digits, and 3, when present, the critical
        // marker. Reading .material gives each renderer its own material instance, so _WordCount
        // and the _WordTex slots set below affect only this word.
        MeshRenderer[] rendererList = obj.GetComponentsInChildren<MeshRenderer>(true);
        // The result is null when the pooled object has no mesh renderers.
        if (rendererList.Length <= 0)
        {
            return null;
        }

        string texName = string.Empty;
        // An empty digit list means a text word. Only the dodge types are filled in; any other
        // type is returned without textures.
        if (indexList.Count == 0)
        {
            switch (type)
            {
                case FlyWordType.RoleDodgeWord:
                case FlyWordType.MonsterDodgeWord:
                    {
                        Material mat = rendererList[0].material;
                        GameObject subObj = rendererList[0].gameObject;
                        if (subObj != null)
                        {
                            //显示字符
                            subObj.transform.localPosition = Vector3.zero;
                            mat.SetInt("_WordCount", 1);
                            texName = "flyword_miss";
                            if (m_flywordDict.ContainsKey(texName))
                            {
                                mat.SetTexture("_WordTex1", m_flywordDict[texName]);
                                // The height is fixed at 0.5 and the width follows the texture's
                                // aspect ratio. A 200 by 100 texture gives a scale of 1.0 by 0.5.
                                float heigth = 0.5f;
                                subObj.transform.localScale = new Vector3(m_flywordDict[texName].width * heigth / m_flywordDict[texName].height, heigth, 1.0f);
                            }
                        }
                        break;
                    }
            }
        }
        else
        {
            // A numeric word needs at least the sign renderer and two digit renderers; with fewer,
            // the object is returned without textures.
            if (rendererList.Length >= 3)
            {
                Material mat0 = rendererList[0].material;
                Material mat1 = rendererList[1].material;
                Material mat2 = rendererList[2].material;
                GameObject signObj = rendererList[0].gameObject;
                GameObject digitObj = rendererList[1].gameObject;
                GameObject extraDigitObj = rendererList[2].gameObject;
                // size is the world width of one digit and of the sign; size1 is the most digits
                // the first digit renderer shows.
                float size = 0.2f;
                int size1 = 5;
                //显示数值  
                if (digitObj != null && extraDigitObj != null)
                {
                    // The prefix matches the keys used in preload, so the prefix plus a digit, for
                    // example flyword_crit4, is the dictionary key.
                    switch (type)
                    {
                        case FlyWordType.RoleDamage:
                            texName = "flyword_role_damage";
                            break;
                        case FlyWordType.MonsterDamage:
                            texName = "flyword_monster_damage";
                            break;
                        case FlyWordType.RoleCritDamage:
                        case FlyWordType.MonsterCritDamage:
                            texName = "flyword_crit";
                            break;
                        case FlyWordType.RoleHeading:
                            texName = "flyword_heading";
                            break;
                    }

                    // Longer values split across two renderers. For 1234567 the first shows 1 2 3
                    // 4 5 at scale 1.0 by 0.2, centred at the origin. The second shows 6 7 at
                    // scale 0.4 by 0.2, centred at x = -7 × 0.2 / 2 = -0.7.
                    if (indexList.Count > size1)
                    {
                        mat1.SetInt("_WordCount", size1);
                        Texture2D tex = null;
                        for (int i = 0, size2 = size1; i < size2; ++i)//显示不超过size1的数值
                        {
                            string curName = texName + indexList[i];
                            tex = null;
                            if (m_flywordDict.ContainsKey(curName))
                            {
                                tex = m_flywordDict[curName];
                            }
                            if (tex == null)
                            {
                                MyLog.LogError("flyworld mediator SetTexture error texture is null:"+curName);
                                continue;
                            }
                            mat1.SetTexture("_WordTex" + (i + 1), tex);
                        }
                        digitObj.transform.localScale = new Vector3(size1 * size, size, 1);
                        digitObj.transform.localPosition = Vector3.zero;

                        // It is re-enabled here because the shorter-value branch deactivates it
                        // and the object is pooled.
                        extraDigitObj.SetActive(true);
                        mat2.SetInt("_WordCount", indexList.Count - size1);
                        for (int i = size1, size2 = indexList.Count; i < size2; ++i)//显示超出size1的部分
                        {
                            string curName = texName + indexList[i];
                            tex = null;
                            if (m_flywordDict.ContainsKey(curName))
                            {
                                tex = m_flywordDict[curName];
                            }
                            if (tex == null)
                            {
                                MyLog.LogError("flyworld mediator SetTexture error texture is null:" + curName);
                                continue;
                            }
                            // Texture slots restart at 1 on this renderer, so digit i goes to
                            // _WordTex(i - 4).
                            mat2.SetTexture("_WordTex" + (i - size1 + 1), tex);
                        }
                        //在左边显示
                        extraDigitObj.transform.localScale = new Vector3((indexList.Count - size1) * size, size, 1);
                        extraDigitObj.transform.localPosition = new Vector3(-indexList.Count * size / 2.0f, 0, 0);
                    }
                    else
                    {
                        // Five or fewer digits use only the first renderer, centred at the origin,
                        // with width count × 0.2; three digits give 0.6.
                        digitObj.transform.localPosition = Vector3.zero;
                        mat1.SetInt("_WordCount", indexList.Count);

                        extraDigitObj.SetActive(false);
                    
                        Texture2D tex = null;
                        for (int i = 0, size2 = indexList.Count; i < size2; ++i)
                        {
                            string curName = texName + indexList[i];
                            tex = null;
                            if (m_flywordDict.ContainsKey(curName))
                            {
                                tex = m_flywordDict[curName];
                            }
                            if (tex == null)
                            {
                                MyLog.LogError("flyworld mediator SetTexture error texture is null:" + curName);
                                continue;
                            }
                            mat1.SetTexture("_WordTex" + (i + 1), tex);
                        }
                        digitObj.transform.localScale = new Vector3(indexList.Count * size, size, 1);
                    }
                }

                //显示符号
                if (signObj != null)
                {
                    // All damage styles use their '-' sign texture and heals use '+'.
                    switch (type)
                    {
                        case FlyWordType.RoleDamage:
                            texName = "flyword_role_damage-";
                            break;
                        case FlyWordType.MonsterDamage:
                            texName = "flyword_monster_damage-";
                            break;
                        case FlyWordType.RoleCritDamage:
                        case FlyWordType.MonsterCritDamage:
                            texName = "flyword_crit-";
                            break;
                        case FlyWordType.RoleHeading:
                            texName = "flyword_heading+";
                            break;
                    }
                    // The sign sits just past the digit block on the positive x side, at (digits
                    // on the first renderer + 1) × 0.2 / 2. That is 0.4 for three digits and 0.6
                    // for six or more.
                    if (indexList.Count > size1)
                    {
                        signObj.transform.localPosition = new Vector3((size1 + 1) * size / 2.0f, 0, 0);
                    }
                    else
                    {
                        signObj.transform.localPosition = new Vector3((indexList.Count + 1) * size / 2.0f, 0, 0);
                    }
                    mat0.SetInt("_WordCount", 1);
                    if (m_flywordDict.ContainsKey(texName))
                    {
                        mat0.SetTexture("_WordTex1", m_flywordDict[texName]);
                        // The width is fixed at 0.2 and the height follows the texture's aspect
                        // ratio.
                        signObj.transform.localScale = new Vector3(size, m_flywordDict[texName].height * size / m_flywordDict[texName].width, 1);
                    }
                }

                //是否暴击
                if (rendererList.Length >= 4)
                {
                    Material mat3 = rendererList[3].material;
                    GameObject critObj = rendererList[3].gameObject;
                    float threeIndex = 3;
                    if(indexList.Count > size1)
                    {
                        critObj.transform.localPosition = new Vector3((size1 + 1) * size / 2.0f + size + size * threeIndex / 2, 0, 0);
                    }
                    else
                    {
                        critObj.transform.localPosition = new Vector3((indexList.Count + 1) * size / 2.0f + size + size * threeIndex / 2, 0, 0);
                    }
                    mat3.SetInt("_WordCount", 1);
                    texName = "flyword_crit_state";
                    if (m_flywordDict.ContainsKey(texName))
                    {
                        mat3.SetTexture("_WordTex1", m_flywordDict[texName]);
                        critObj.transform.localScale = new Vector3(size * threeIndex, m_flywordDict[texName].height * size * threeIndex / m_flywordDict[texName].width, 1);
                    }
                }
            }
        }

        return newFlyword;
    }

    //显示伤害飘字(通信时调用)
    public void CreateFlyword(long damage, bool critical,CBaseNpc pTarget,GameObject go = null)
    {
        // Positive values are heals, negative values are damage, and zero shows nothing.
        if(damage == 0)
        {
            return;
        }
        if (!SingletonObject<CGameConfig>.GetInst().ShowFlyWord)
        {
            return;
        }
        // Heals show only on Role group targets; the critical flag is passed through unchanged.
        if (damage > 0)
        {
            if(pTarget.NpcGroup != eNpcGroup.Justice)
            {
                return;
            }
            SetFlyword(pTarget, damage, critical, FlyWordType.RoleHeading);//治疗
            return;
        }
        // For damage, the critical flag picks the crit or plain style first, and the target group
        // then picks the role or monster variant.
        if (critical)
        {
            if (pTarget.NpcGroup != eNpcGroup.Justice)
            {
                SetFlyword(pTarget, damage, critical, FlyWordType.MonsterCritDamage);
            }
            else
            {
                SetFlyword(pTarget, damage, critical, FlyWordType.RoleCritDamage);
            }

        }
        else 
        {
            if (pTarget.NpcGroup != eNpcGroup.Justice)
            {
                //怪物
                SetFlyword(pTarget, damage, critical, FlyWordType.MonsterDamage);
            }
            else
            {
                //玩家
                SetFlyword(pTarget, damage, critical, FlyWordType.RoleDamage);
            }
        }
    }

    //屏幕空间坐标转换
    Vector3 WorldToScreenPos(Vector3 worldPos)
    {
        // Despite the name, the result is assigned as a world position. It is
        // Common.GetRayPosition of the camera position, the target point and 10.
        Camera mCamera = SingletonObject<CCamera>.GetInst().GetCamera();
        Vector3 m_Position = Common.GetRayPosition(mCamera.transform.position, worldPos, 10f);
        return m_Position;
    }


    //未显示飘字(通信时调用)
    public void CreateWordType(Vector3 npcPos, FlyWordType Type)
    {
        if (!SingletonObject<CGameConfig>.GetInst().ShowFlyWord)//是否打开飘字
        {
            return;
        }
        // A value of zero gives an empty digit list, so GetFlywordObj builds a miss word for the
        // dodge types.
        FactoryObject factoryObject = GetFlyWord(0, Type);
        GameObject go = factoryObject.obj;
        // Only dodge types are positioned and animated. The word is placed one unit above the NPC
        // and turned toward the camera.
        if (Type == FlyWordType.MonsterDodgeWord || Type == FlyWordType.RoleDodgeWord)//显示MISS
        {
            go.transform.position = WorldToScreenPos(npcPos + new Vector3(0, 1, 0));
            go.transform.LookAt(SingletonObject<CCamera>.GetInst().GetCameraObj().transform);
            Flyword_miss flyWord = go.GetComponent<Flyword_miss>();
            // A pooled object may still carry the animator from an earlier use, so that animator
            // is reused before a new one is added.
            if (null == flyWord)
            {
                flyWord = go.AddComponent<Flyword_miss>();
            }
            flyWord.Reset();
            flyWord.callback = OnWordComplete;
            flyWord.fo = factoryObject;
            flyWord.Show = m_bShowFlyWord;
            //上浮或下移
            if (Type == FlyWordType.RoleDodgeWord)//human,下移
            {
                flyWord.moveDir = -1;
            }
            else if (Type == FlyWordType.MonsterDodgeWord)//monster,上浮
            {
                flyWord.moveDir = 1;
            }
        }
    }

    /// <summary>
    /// Completion callback for miss words; it returns the pooled object to FlywordFactory.
    /// </summary>
    private void OnWordComplete(FactoryObject fo)
    {
        FlywordFactory factory = SingletonObject<FlywordFactory>.GetInst();

        factory.RemoveMemoryObj(fo);
    }


    //撒金币（服务器通知调用）
    public void CreateGetGold(Vector3 npcPos, uint gold, FlyWordType Type = FlyWordType.GoldItem)
    {
        // Each call adds a new pickup panel, and goldSprite, goldText and control then refer to
        // that latest panel.
        CPanel panel = m_pDymComponent.AddItem("component_battlepickgold", true);
        panel.LocalPosition = Vector3.zero;
        control = panel.ElementObj.GetComponent<FlyWordControl>();
        if (null == control)
        {
            control = panel.ElementObj.AddComponent<FlyWordControl>();
        }

        
        goldSprite = panel.GetElementBase("(Sprite)pickgold") as CSprite;
        goldText = panel.GetElementBase("(Label)picknumber") as CLabel;
        
        // Alpha and scale are set before the control takes over, so the panel starts fully visible
        // at 0.6 scale.
        goldSprite.SetAlpha(1f);
        goldText.SetAlpha = 1f;
        goldSprite.LocalScale = new Vector3(0.6f, 0.6f, 1f);
        goldText.Text = "X" + gold;

        control.SetFlyword(panel, this, npcPos);
        // This must run after the fields above are set, because for GoldItem it registers
        // goldSprite and goldText with control. It returns the current spriteName, so the field
        // keeps its value.
        spriteName = GetSpriteName(Type);
        if (!IsOpen)
        {
            this.Open();
        }
    }

#region 掉落物品的处理
    /// <summary>
    /// Each drop gets its own EquipComponent in m_equipDynamic, which starts rising from the NPC
    /// position; Release clears them all.
    /// </summary>
    public void CreateDropItem(Vector3 npcPosition, ItemData data)
    {
        EquipComponent equipComponent = new EquipComponent(this, m_equipDynamic, eEquipType.None, eEquipPos.None);
        equipComponent.SetEquipInfo(data);
        equipComponent.Rise(npcPosition);
    }

#endregion

    //连击数
    public void CreateComboWord(int combo,FlyWordType Type = FlyWordType.ComboWord)
    {
        string str = combo.ToString();
        if (combo >= 9999)
        {
            combo = 9999;
        }
    }

    //角色暴击时播放（调用一次）
    public void RoleCirtedTyp()
    {
        // The timer is created with 1 on the first call and restarted with 1 whenever it has
        // expired; a timer that has not expired keeps running.
        if(cirtParticle == null)
        {
            cirtParticle = new Timer();
            cirtParticle.SetTimer(1);
        }

        if (cirtParticle.IsExpired(false))
        {
            cirtParticle.SetTimer(1);
        }
    }
    //战斗结果
    public void ResultGame(bool result, FlyWordType Type = FlyWordType.ResultWord)
    {
        // Goes straight to the after-result step.
        this.OnResultShowFinish();
    }


    private bool m_bShowFlyWord;//是否显示飘字
    private bool m_bStartUpdate;
    private CDynamicComponent m_equipDynamic;
    public override void Update()
    {
        base.Update();
        if (m_bStartUpdate)
        {

        }

    }

    /// <summary>
    /// word carries the sign convention of CreateFlyword. Its magnitude, kept as a long, becomes
    /// the digits, while critical and the sign choose the animator.
    /// </summary>
    private void SetFlyword(CBaseNpc pTarget,long word,bool critical,FlyWordType wordType = FlyWordType.None)
    {
        Vector3 pos = pTarget.GetPosition();
        FactoryObject factoryObject = GetFlyWord(word < 0 ? -word : word, wordType);
        GameObject go = factoryObject.obj;
        go.transform.position = WorldToScreenPos(pos);
        go.transform.LookAt(SingletonObject<CCamera>.GetInst().GetCameraObj().transform);
        // critical is checked first, so a heal passed with critical set also uses Flyword_bingo.
        if (critical)
        {
            Flyword_bingo flyWord = go.GetComponent<Flyword_bingo>();
            if (null == flyWord)
            {
                flyWord = go.AddComponent<Flyword_bingo>();
            }
            flyWord.callback = OnDamageAlphaComplete;
            flyWord.Show = m_bShowFlyWord;
            flyWord.fo = factoryObject;
            flyWord.Reset();
        }
        else if (word > 0)
        {//治疗
            Flyword_heal flyWord = go.GetComponent<Flyword_heal>();
            if (null == flyWord)
            {
                flyWord = go.AddComponent<Flyword_heal>();
            }
            flyWord.callback = OnDamageAlphaComplete;
            flyWord.Show = m_bShowFlyWord;
            flyWord.fo = factoryObject;
            flyWord.m_bEnemy = false;
            flyWord.Reset();
        }
        else
        {//正常伤害
            Flyword_damage flyWord = go.GetComponent<Flyword_damage>();
            if (null == flyWord)
            {
                flyWord = go.AddComponent<Flyword_damage>();
            }
            flyWord.callback = OnDamageAlphaComplete;
            flyWord.Show = m_bShowFlyWord;
            flyWord.fo = factoryObject;
            // Monster damage uses half of the target's FBodyHeight as EnemyScale; role damage uses
            // 1.
            if (wordType == FlyWordType.MonsterDamage)
            {
                flyWord.m_bEnemy = true;
                flyWord.EnemyScale = pTarget.FBodyHeight/2.0f;
            }
            else
            {
                flyWord.m_bEnemy = false;
                flyWord.EnemyScale = 1.0f;
            }
            flyWord.Reset();
        }
    }

    /// <summary>
    /// Completion callback shared by the damage, heal and critical animators; it returns the object
    /// to the pool.
    /// </summary>
    private void OnDamageAlphaComplete(FactoryObject fo)
    {
        FlywordFactory factory = SingletonObject<FlywordFactory>.GetInst();
        factory.RemoveMemoryObj(fo);
    }

    /// <summary>
    /// For GoldItem, both GetGoldItem and control.GetGoldItem act on control, so CreateGetGold must
    /// have set it first.
    /// </summary>
    private string GetSpriteName(FlyWordType type)
    {
        switch (type)
        {
            case FlyWordType.GoldItem:
                {
                    GetGoldItem();
                    control.GetGoldItem(FlyWordType.GoldItem);
                    break;
                }
            default:
                break;
        }
        return spriteName;
    }

	private void GetGoldItem()
	{
		// Replaces control's word list with the current panel's sprite and label objects.
		control.ClearWordList();
		control.SetWordArray(goldSprite.ElementObj);
		control.SetWordArray(goldText.ElementObj);
	}

    /// <summary>
    /// 显示结果之后的处理，需要某些处理之后，或再出来一些面板
    /// </summary>
    private void OnResultShowFinish()
    {
        //关闭战斗场景的面板
        SingletonObject<UIManager>.GetInst().CloseAllWnd(false);

        // These run after every battle window has closed: the avatar is restored to full alpha and
        // shown, then BootyShow runs last.
        SingletonObject<Avatar>.GetInst().SetAlphaVertexColorOn(1f);
        SingletonObject<Avatar>.GetInst().ShowNpc(true);

        SingletonObject<BattleScene>.GetInst().BootyShow();
    }

    public void DelayPlayerSound(params object[] args)
    {
    }

    /// <summary>
    /// Clears only the drop-item components; flywords return to the pool through their own
    /// callbacks.
    /// </summary>
    public void Release()
    {
        if (m_equipDynamic != null)
        {
            m_equipDynamic.ClearItem();
        }
    }
}
