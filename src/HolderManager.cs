/*
 * Reaches every static table: one holder per table, filled by ResourceManager when the table
 * arrives. AssetDict lists the tables to load: the asset file name (under
 * resources/staticdata/) mapped to the name LoadStaticDataCompleted is told, here both the
 * holder's class name.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the static tables as one static field each, next to the list of tables to load, all built
/// by the type initializer the first time any member of HolderManager is touched. Each holder
/// therefore exists, still holding no rows, before its table is loaded. AssetDict and the holder
/// fields follow the same order, one field per entry. Readers such as GodRoadManager and
/// GuideManager go straight to the field they need, so a lookup made before its table arrives
/// reaches a holder with no rows. A new table needs both an AssetDict entry and a matching field.
/// </summary>
public static class HolderManager
{
    /// <summary>
    /// Keys must be unique. A repeated key makes the collection initializer throw, and that fails
    /// the whole type initializer, so every later access to HolderManager throws
    /// TypeInitializationException. Dictionary promises no enumeration order, so nothing should
    /// depend on the order the entries are written in.
    /// </summary>
    public static Dictionary<string, string> AssetDict = new Dictionary<string, string>
    {
        { "GUITextHolder", "GUITextHolder" },
        { "AudioHolder", "AudioHolder" },
        { "ParticleHolder", "ParticleHolder" },
        { "PanelHolder", "PanelHolder" },
        { "SceneHolder", "SceneHolder" },
        { "SceneInfoHolder", "SceneInfoHolder" },
        { "PlayerHolder", "PlayerHolder" },
        { "MonsterModelHolder", "MonsterModelHolder" },
        { "MonsterHolder", "MonsterHolder" },
        { "ItemHolder", "ItemHolder" },
        { "PetHolder", "PetHolder" },
        { "PetModelHolder", "PetModelHolder" },
        { "SkillHolder", "SkillHolder" },
        { "ActionHolder", "ActionHolder" },
        { "BuffHolder", "BuffHolder" },
        { "AttrHolder", "AttrHolder" },
        { "BaseAIHolder", "BaseAIHolder" },
        { "ExtraAIHolder", "ExtraAIHolder" },
        { "CameraHolder", "CameraHolder" },
        { "DropObjectHolder", "DropObjectHolder" },
        { "ScriptHolder", "ScriptHolder" },
        { "EquipHolder", "EquipHolder" },
        { "EquipModelHolder", "EquipModelHolder" },
        { "PetSkillHolder", "PetSkillHolder" },
        { "TechHolder", "TechHolder" },
        { "SkillUpHolder", "SkillUpHolder" },
        { "SkillEffectHolder", "SkillEffectHolder" },
        { "AuraHolder", "AuraHolder" },
        { "UIEffectHolder", "UIEffectHolder" },
        { "UISceneHolder", "UISceneHolder" },
        { "TipsHolder", "TipsHolder" },
        { "ExtraSkillHolder", "ExtraSkillHolder" },
        { "HomeNPCHolder", "HomeNPCHolder" },
        { "ChallengeHolder", "ChallengeHolder" },
        { "AchieveHolder", "AchieveHolder" },
        { "TarotHolder", "TarotHolder" },
        { "ShopHolder", "ShopHolder" },
        { "MissionHolder", "MissionHolder" },
        { "ForverFightHolder", "ForverFightHolder" },
        { "DropItemHolder", "DropItemHolder" },
        { "LotteryHolder", "LotteryHolder" },
        { "EquipSpecialHolder", "EquipSpecialHolder" },
        { "XilianHolder", "XilianHolder" },
        { "JewelHolder", "JewelHolder" },
        { "MercenaryHolder", "MercenaryHolder" },
        { "GodRoadHolder", "GodRoadHolder" },
        { "ReliceHolder", "ReliceHolder" },
        { "ReliceTechHolder", "ReliceTechHolder" },
        { "SceneStoryHolder", "SceneStoryHolder" },
        { "TalkHolder", "TalkHolder" },
        { "OpenHolder", "OpenHolder" },
        { "RandomEventHolder", "RandomEventHolder" },
        { "SecretShopHolder", "SecretShopHolder" },
        { "TanxianHolder", "TanxianHolder" },
        { "MainStoryHolder", "MainStoryHolder" },
        { "FirstRechargeHolder", "FirstRechargeHolder" },
        { "SignInHolder", "SignInHolder" },
        { "SuitHolder", "SuitHolder" },
        { "CollectHolder", "CollectHolder" },
        { "CollectLockHolder", "CollectLockHolder" },
        { "MapBuffHolder", "MapBuffHolder" },
        { "FuwenHolder", "FuwenHolder" },
        { "TransformHolder", "TransformHolder" },
        { "SpecialWeaponHolder", "SpecialWeaponHolder" },
        { "WeaponAttrHolder", "WeaponAttrHolder" },
        { "SponsorShopHolder", "SponsorShopHolder" },
        { "GiftHolder", "GiftHolder" },
        { "GuideHolder", "GuideHolder" },
    };

    /// <summary>
    /// Field initializers run in textual order inside the type initializer, after AssetDict. A
    /// holder constructor that read HolderManager back would find the later holders still null. The
    /// fields are public and not readonly, so code that keeps a holder reference goes on seeing
    /// that instance if a field is later reassigned.
    /// </summary>
    public static GUITextHolder m_GUITextHolder = new GUITextHolder();
    public static AudioHolder m_AudioHolder = new AudioHolder();
    public static ParticleHolder m_ParticleHolder = new ParticleHolder();
    public static PanelHolder m_PanelHolder = new PanelHolder();
    public static SceneHolder m_SceneHolder = new SceneHolder();
    public static SceneInfoHolder m_SceneInfoHolder = new SceneInfoHolder();
    public static PlayerHolder m_PlayerHolder = new PlayerHolder();
    public static MonsterModelHolder m_MonsterModelHolder = new MonsterModelHolder();
    public static MonsterHolder m_MonsterHolder = new MonsterHolder();
    public static ItemHolder m_ItemHolder = new ItemHolder();
    public static PetHolder m_PetHolder = new PetHolder();
    public static PetModelHolder m_PetModelHolder = new PetModelHolder();
    public static SkillHolder m_SkillHolder = new SkillHolder();
    public static ActionHolder m_ActionHolder = new ActionHolder();
    public static BuffHolder m_BuffHolder = new BuffHolder();
    public static AttrHolder m_AttrHolder = new AttrHolder();
    public static BaseAIHolder m_BaseAIHolder = new BaseAIHolder();
    public static ExtraAIHolder m_ExtraAIHolder = new ExtraAIHolder();
    public static CameraHolder m_CameraHolder = new CameraHolder();
    public static DropObjectHolder m_DropObjectHolder = new DropObjectHolder();
    public static ScriptHolder m_ScriptHolder = new ScriptHolder();
    public static EquipHolder m_EquipHolder = new EquipHolder();
    public static EquipModelHolder m_EquipModelHolder = new EquipModelHolder();
    public static PetSkillHolder m_PetSkillHolder = new PetSkillHolder();
    public static TechHolder m_TechHolder = new TechHolder();
    public static SkillUpHolder m_SkillUpHolder = new SkillUpHolder();
    public static SkillEffectHolder m_SkillEffectHolder = new SkillEffectHolder();
    public static AuraHolder m_AuraHolder = new AuraHolder();
    public static UIEffectHolder m_UIEffectHolder = new UIEffectHolder();
    public static UISceneHolder m_UISceneHolder = new UISceneHolder();
    public static TipsHolder m_TipsHolder = new TipsHolder();
    public static ExtraSkillHolder m_ExtraSkillHolder = new ExtraSkillHolder();
    public static HomeNPCHolder m_HomeNPCHolder = new HomeNPCHolder();
    public static ChallengeHolder m_ChallengeHolder = new ChallengeHolder();
    public static AchieveHolder m_AchieveHolder = new AchieveHolder();
    public static TarotHolder m_TarotHolder = new TarotHolder();
    public static ShopHolder m_ShopHolder = new ShopHolder();
    public static MissionHolder m_MissionHolder = new MissionHolder();
    public static ForverFightHolder m_ForverFightHolder = new ForverFightHolder();
    public static DropItemHolder m_DropItemHolder = new DropItemHolder();
    public static LotteryHolder m_LotteryHolder = new LotteryHolder();
    public static EquipSpecialHolder m_EquipSpecialHolder = new EquipSpecialHolder();
    public static XilianHolder m_XilianHolder = new XilianHolder();
    public static JewelHolder m_JewelHolder = new JewelHolder();
    public static MercenaryHolder m_MercenaryHolder = new MercenaryHolder();
    /// <summary>
    /// GodRoadManager looks every node up here by its key. When GetStaticInfo gives null,
    /// LearnNewRoad and ForgetRoad return -1 and IsRoadConditionCan is false. A lit node whose
    /// lookup gives null adds nothing in GetExtraArg and is passed over when ForgetRoad checks the
    /// other lit nodes.
    /// </summary>
    public static GodRoadHolder m_GodRoadHolder = new GodRoadHolder();
    public static ReliceHolder m_ReliceHolder = new ReliceHolder();
    public static ReliceTechHolder m_ReliceTechHolder = new ReliceTechHolder();
    public static SceneStoryHolder m_SceneStoryHolder = new SceneStoryHolder();
    public static TalkHolder m_TalkHolder = new TalkHolder();
    public static OpenHolder m_OpenHolder = new OpenHolder();
    public static RandomEventHolder m_RandomEventHolder = new RandomEventHolder();
    public static SecretShopHolder m_SecretShopHolder = new SecretShopHolder();
    public static TanxianHolder m_TanxianHolder = new TanxianHolder();
    public static MainStoryHolder m_MainStoryHolder = new MainStoryHolder();
    public static FirstRechargeHolder m_FirstRechargeHolder = new FirstRechargeHolder();
    public static SignInHolder m_SignInHolder = new SignInHolder();
    public static SuitHolder m_SuitHolder = new SuitHolder();
    public static CollectHolder m_CollectHolder = new CollectHolder();
    public static CollectLockHolder m_CollectLockHolder = new CollectLockHolder();
    public static MapBuffHolder m_MapBuffHolder = new MapBuffHolder();
    public static FuwenHolder m_FuwenHolder = new FuwenHolder();
    public static TransformHolder m_TransformHolder = new TransformHolder();
    public static SpecialWeaponHolder m_SpecialWeaponHolder = new SpecialWeaponHolder();
    public static WeaponAttrHolder m_WeaponAttrHolder = new WeaponAttrHolder();
    public static SponsorShopHolder m_SponsorShopHolder = new SponsorShopHolder();
    public static GiftHolder m_GiftHolder = new GiftHolder();
    /// <summary>
    /// GuideManager scans this holder's whole dictionary for the first step and follows NextID
    /// through GetStaticInfo. If it holds no steps when CheckGuide runs, GetFirstGuide finds none
    /// and FinishGuide stores the tutorial as finished in ForverData for good. CheckGuide therefore
    /// has to run after this table has loaded. A step whose NextID has no row ends the tutorial the
    /// same way.
    /// </summary>
    public static GuideHolder m_GuideHolder = new GuideHolder();
}
