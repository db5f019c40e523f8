/*
 * Detail view for one collection entry. SetInfo opens the panel, and inside the open callback it
 * reads the static entry and the player's progress. It then creates a rotatable 3D model render,
 * fills in the name, race text and race icon, and rebuilds seven attribute rows, one per quality,
 * locked above the current quality. Finally it sets the drop-area text and applies blur. Back
 * closes the view and restores the collection screen's blur; Close removes the blur and frees the
 * model.
 */
using System.Collections.Generic;
using eProto;
using UnityEngine;

public class CollectInfoMediator : BaseMediator
{
    public CollectInfoMediator()
        : base("panel_ui_collectinfo", "component_collectinfo_attr")
    {
    }

    private CUITexture tex_phyple;
    private CLabel lab_name;
    private CLabel lab_phyple;
    private CUITexture tex_hero;
    private CDynamicComponent m_attrComponent;
    private CLabel lab_drop;

    /// <summary>
    /// Replaced by a new loader each time CreateNpc runs.
    /// </summary>
    NpcLoading m_avatarLoading;

    private CButton btn_back;

    /// <summary>
    /// Kept so NpcLoadComplete can read InfoCameraPos after the model finishes loading.
    /// </summary>
    private CollectContent m_collectContent;

    protected override void AddEvent()
    {
        base.AddEvent();
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        lab_phyple = panel.GetElementBase("(Label)race") as CLabel;
        tex_phyple = panel.GetElementBase("(Texture)race") as CUITexture;
        tex_hero = panel.GetElementBase("(Texture)collect") as CUITexture;
        m_attrComponent = panel.GetElementBase("(DynamicComponent)attrcomponent") as CDynamicComponent;
        lab_drop = panel.GetElementBase("(Label)droparea") as CLabel;
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)attr", 5200004);
        Common.SetStaticLabel(panel, "(Label)drop", 5200005);
    }

    private void OnClickBack(CButton button)
    {
        Close();
        // The collection screen's blur was closed when a card was viewed, so it is reapplied after
        // this view closes.
        SingletonObject<CollectMediator>.GetInst().OpenEffect();
    }

    public override void OpenEffect()
    {
        // This view blurs a different orthographic camera from the challenge screen, and skips the
        // blur when none is returned.
        Camera cameraOrth = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicThree);
        if (null != cameraOrth)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cameraOrth, 1, (float)1.2 * 2.5f, 0.25f, false), 29);

        }

    }

    public void SetInfo(byte byPhyple, int collectID)
    {
        // Everything runs inside the delegate handed to Open. If the id has no static entry, the
        // panel opens without its contents being refreshed.
        Open(delegate
        {
            CollectData collectData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetCollectData(collectID);
            m_collectContent = HolderManager.m_CollectHolder.GetStaticInfo(collectID);
            if (m_collectContent != null)
            {
                CreateNpc(m_collectContent);
                MonsterContent nPC = HolderManager.m_MonsterHolder.GetStaticInfo(m_collectContent.MonsterID);
                if (nPC != null)
                {
                    lab_name.Text = Common.GetText(nPC.NpcName);

                    // The race text and icon come from the byPhyple argument, not from the static
                    // entry.
                    lab_phyple.Text = Common.GetPhyleString((ePhyleType)byPhyple);

                    Dictionary<int, CollectLockContent> dict = HolderManager.m_CollectLockHolder.GetDict();
                    foreach (KeyValuePair<int, CollectLockContent> pair in dict)
                    {
                        // The first lock entry with a matching race supplies the icon.
                        if (pair.Value.Race == byPhyple)
                        {
                            UITool.LoadIconTexture(tex_phyple, pair.Value.PhypleSign, eResType.ItemOrEquip, null, true);
                            break;
                        }
                    }
                }

                // Rows are cleared before rebuilding, so repeated opens do not pile up rows.
                m_attrComponent.ClearItem();
                // Without player data the quality is 0 and all seven rows are locked. At quality
                // 3, rows 1 to 3 are unlocked and rows 4 to 7 are locked.
                int curQuality = collectData != null ? collectData.Quality : 0;
                SetAttr(1, m_collectContent.WhiteAttr, curQuality < 1);
                SetAttr(2, m_collectContent.GreenAttr, curQuality < 2);
                SetAttr(3, m_collectContent.BlueAttr, curQuality < 3);
                SetAttr(4, m_collectContent.PurpleAttr, curQuality < 4);
                SetAttr(5, m_collectContent.GoldAttr, curQuality < 5);
                SetAttr(6, m_collectContent.OrangeAttr, curQuality < 6);
                SetAttr(7, m_collectContent.RedAttr, curQuality < 7);
                m_attrComponent.RepositionNow();

                string strPhyle = Common.GetPhyleString((ePhyleType)byPhyple);
                lab_drop.Text = Common.GetTextS(5200014, strPhyle);

                OpenEffect();
            }
        });
    }

    private void SetAttr(int quality, int techID, bool locked)
    {
        // The row is added before the text check, so a tech id with no strings still leaves an
        // unfilled row.
        CollectInfoAttrComponent attrComponent = new CollectInfoAttrComponent(m_attrComponent);
        List<string> techList = Common.GetTechStr(techID);
        if (techList.Count >= 1)
        {
            attrComponent.SetInfo(quality, techList[0], locked);
        }
    }

    private void CreateNpc(CollectContent collectContent)
    {
        // The old loader is released and dropped so only one model render exists at a time.
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
            m_avatarLoading = null;
        }

        m_avatarLoading = new NpcLoading(true, false);
        m_avatarLoading.Init();
        // The completion callback is set before loading starts; the target texture and depth are
        // set after CreatNpc.
        m_avatarLoading.loadComplete = NpcLoadComplete;
        m_avatarLoading.CameraTrans.localPosition = Vector3.zero;
        m_avatarLoading.CreatNpc((uint)collectContent.MonsterID, UIRenderAvatarType.ModelType);
        m_avatarLoading.SetUITexture = tex_hero;
        m_avatarLoading.Depth = 85;
    }

    private void NpcLoadComplete()
    {
        // Returns when there is no loader or no model object.
        if (m_avatarLoading == null || m_avatarLoading.avatarObj == null)
        {
            return;
        }

        // An existing spin component is reused and re-enabled; its speed and camera are set on
        // every load.
        MuoseSpin muoseSpin = m_avatarLoading.avatarObj.GetComponent<MuoseSpin>();
        if (muoseSpin == null)
        {
            muoseSpin = m_avatarLoading.avatarObj.AddComponent<MuoseSpin>();
        }
        else
        {
            muoseSpin.enabled = true;
        }
        muoseSpin.speed = 10f;
        muoseSpin.mCamera = m_avatarLoading.GetCamera;

        m_avatarLoading.avatarObj.transform.localScale = Vector3.one;
        // The model goes to the entry's detail-view position and is turned 180 degrees about the Y
        // axis.
        m_avatarLoading.avatarObj.transform.localPosition = m_collectContent.InfoCameraPos;
        m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
    }

    protected override void Release()
    {
        base.Release();

    }

    public override void Close(CButton source = null)
    {
        base.Close(source);

        // The loader reference stays set after release until the next CreateNpc replaces it.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
        }
    }
}
