/*
 * One card in the creature collection list. The constructor adds the card and wires its view and
 * upgrade buttons. SetInfo must then be called with a collection id. It fills in the name, race
 * frame, boss mark, progress toward the next quality, current attribute, greyscale state and
 * quality frame, and can also load a 3D model render into the icon texture. A successful upgrade
 * redraws the card without reloading the model, rechecks the race red point, plays a particle on
 * the frame and refreshes totals. Release frees the model render.
 */
using UnityEngine;
using System.Collections.Generic;
using eProto;

public class CollectComponent
{

    private CButton btn_click;
    private CSprite spr_quality;
    private CUITexture tex_icon;
    private CLabel lab_name;
    private CLabel lab_attr;
    private CProgressBar bar_process;
    private CLabel lab_process;
    private CButton btn_add;
    private CUITexture tex_quality;
    private CSprite spr_isBoss;
    private CSprite spr_background;
    private CSprite spr_forground;

    /// <summary>
    /// Created on the first SetInfo that loads a model, then reused and reinitialised for later
    /// loads.
    /// </summary>
    private NpcLoading npcLoading;
    /// <summary>
    /// Stores the per-entry position that NpcLoadComplete applies once the model has finished
    /// loading.
    /// </summary>
    private Vector3 cameraPos;

    public CollectComponent(CDynamicComponent parent)
	{
        CPanel panel = parent.AddItem("component_collect");
        btn_click = panel.GetElementBase("(Button)click") as CButton;
        btn_click.SetClickDelegate(OnClickView);
        spr_quality = panel.GetElementBase("(Sprite)qualitybg") as CSprite;
        tex_icon = panel.GetElementBase("(Texture)icon") as CUITexture;
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        lab_attr = panel.GetElementBase("(Label)attr") as CLabel;
        bar_process = panel.GetElementBase("(ProgressBar)process") as CProgressBar;
        lab_process = panel.GetElementBase("(Label)process") as CLabel;
        btn_add = panel.GetElementBase("(Button)add") as CButton;
        btn_add.SetClickDelegate(OnClickAdd);
        tex_quality = panel.GetElementBase("(Texture)quality") as CUITexture;
        spr_isBoss = panel.GetElementBase("(Sprite)boss") as CSprite;
        spr_background = panel.GetElementBase("(Sprite)Background") as CSprite;
        spr_forground = panel.GetElementBase("(Sprite)forground") as CSprite;
	}

    /// <summary>
    /// Set by SetInfo; both click handlers read it, so a click before SetInfo uses 0.
    /// </summary>
    private int m_nCollectID;

    private void OnClickView(CButton button)
    {
        // The collection screen's blur is removed before the detail view opens; the detail view's
        // back button puts it back.
        SingletonObject<CollectMediator>.GetInst().CloseEffect();

        CollectContent collectConten = HolderManager.m_CollectHolder.GetStaticInfo(m_nCollectID);
        if (collectConten != null)
        {
            // Nothing opens when the id has no static entry.
            SingletonObject<CollectInfoMediator>.GetInst().SetInfo(collectConten.Race, m_nCollectID);
        }
    }

    private void OnClickAdd(CButton button)
    {
        // Only the return codes -2, -3 and 0 are handled: the first two show a red or green tip, 0
        // means success, and any other value does nothing.
        int nRet = SingletonObject<CollectManager>.GetInst().QualityUp(m_nCollectID);
        if (nRet == -2)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(5200001), Color.red);
        }
        else if (nRet == -3)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(5200002), Color.green);
        }
        else if(nRet == 0)
        {
            // Passing false refreshes the texts, bar and frames but keeps the loaded model.
            SetInfo(m_nCollectID, false);
            CollectContent collectContent = HolderManager.m_CollectHolder.GetStaticInfo(m_nCollectID);
            if(collectContent != null)
            {
                SingletonObject<CollectMediator>.GetInst().CheckRedPoint(collectContent.Race);
            }
            // The previous particle is released first, so repeated upgrades do not stack effects.
            spr_quality.ReleaceParticle(eObjectDestroyType.Memory);
            // The sprite travels in the argument array so the callback can place the effect
            // relative to it.
            spr_quality.CreateParticle(10004201u, onCallBack, new object[] { spr_quality });
            SingletonObject<CollectMediator>.GetInst().CheckTotal();
        }
    }

    private void onCallBack(params object[] args)
    {
        // Once the effect has loaded, a render-queue component is added or reused with a depth one
        // above the sprite, so the particle draws over the frame. The effect is then reset to a
        // fixed local offset and scale.
        if (args[0] is CSprite)
        {
            CSprite spr = args[0] as CSprite;
            if (spr != null && spr.EffectObj != null && spr.EffectObj.EffectObj != null)
            {
                UIParticleRenderQuquq uiutil = spr.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
                if (uiutil == null)
                {
                    uiutil = spr.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
                }
                uiutil.Depth = spr.Depth + 1;
                uiutil.enabled = true;
                spr.EffectObj.EffectObj.transform.localPosition = new Vector3(0, -18.98f, 0);
                spr.EffectObj.EffectObj.transform.localRotation = Quaternion.identity;
                spr.EffectObj.EffectObj.transform.localScale = new Vector3(1.24f, 1.27f, 1);
            }
        }
    }

	public void SetInfo(int collectID, bool resetModel = true)
    {
        // The id is stored before any lookup, so clicks refer to it even if its static data is
        // missing.
        m_nCollectID = collectID;
        CollectContent collectContent = HolderManager.m_CollectHolder.GetStaticInfo(collectID);
        // An early return leaves whatever the card showed before.
        if (collectContent == null)
        {
            return;
        }

        MonsterContent nPC = HolderManager.m_MonsterHolder.GetStaticInfo(collectContent.MonsterID);
        if (nPC == null)
        {
            return;
        }
        lab_name.Text = Common.GetText(nPC.NpcName);

        cameraPos = collectContent.CameraPos;

        if (resetModel)
        {
            if (npcLoading == null)
            {
                npcLoading = new NpcLoading(false, true);
            }
            else
            {
                // An existing loader is released and reinitialised rather than replaced.
                npcLoading.Release(eObjectDestroyType.Memory);
            }
            npcLoading.Init();
            // The completion callback is set before CreatNpc so it is already in place when
            // loading finishes.
            npcLoading.loadComplete = NpcLoadComplete;
            // The render aspect follows the icon texture; a 256 by 128 texture, for example, gives
            // 2.0.
            npcLoading.SetAspect(tex_icon.MyTexture.width / (float)tex_icon.MyTexture.height);
            npcLoading.SetUITexture = tex_icon;
            npcLoading.GetCamera.transform.localPosition = Vector3.zero;
            npcLoading.CreatNpc((uint)collectContent.MonsterID, UIRenderAvatarType.ModelType);
        }

        Dictionary<int, CollectLockContent> dict = HolderManager.m_CollectLockHolder.GetDict();
        // The first lock entry with a matching race supplies the frame texture. If none matches,
        // the texture is left unchanged.
        foreach (KeyValuePair<int, CollectLockContent> pair in dict)
        {
            if (pair.Value.Race == collectContent.Race)
            {
                UITool.LoadIconTexture(tex_quality, pair.Value.Racebg, eResType.Public);
                break;
            }
        }

        spr_isBoss.SetActive(nPC.IsBoss);

        int itemCount = SingletonObject<ItemManager>.GetInst().GetItemNum(collectContent.ItemID);

        int curQuality = 0;
        CollectData collectData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetCollectData(collectID);
        if (collectData != null)
        {
            curQuality = collectData.Quality;
        }
        // Quality 7 counts as the maximum: the bar shows full, the text reads Max and the upgrade
        // button is greyed.
        if (curQuality == 7)
        {
            lab_process.Text = "Max";
            bar_process.SetValue(1);
            btn_add.SetGrayscale(true);
        }
        else
        {
            int nextQuality = SingletonObject<CollectManager>.GetInst().GetNextQuality(curQuality);
            // The required count depends on the next quality and on whether the entry is a boss.
            int needCount = SingletonObject<CollectManager>.GetInst().GetNeedNum((eItemQuality)nextQuality, collectContent.IsBoss);

            lab_process.Text = itemCount.ToString() + " / " + needCount;
            // The bar shows owned over needed, so 3 owned of 10 needed gives 0.3.
            bar_process.SetValue((itemCount / (float)needCount));

            btn_add.SetGrayscale(false);
        }

        List<string> techList = null;
        // The attribute shown belongs to the current quality; DarkGold reads OrangeAttr, and Null
        // leaves the list empty.
        switch ((eItemQuality)curQuality)
        {
            case eItemQuality.Null:
                break;
            case eItemQuality.Normal:
                techList = Common.GetTechStr(collectContent.WhiteAttr);
                break;
            case eItemQuality.Green:
                techList = Common.GetTechStr(collectContent.GreenAttr);
                break;
            case eItemQuality.Blue:
                techList = Common.GetTechStr(collectContent.BlueAttr);
                break;
            case eItemQuality.Purple:
                techList = Common.GetTechStr(collectContent.PurpleAttr);
                break;
            case eItemQuality.Gold:
                techList = Common.GetTechStr(collectContent.GoldAttr);
                break;
            case eItemQuality.DarkGold:
                techList = Common.GetTechStr(collectContent.OrangeAttr);
                break;
            case eItemQuality.Red:
                techList = Common.GetTechStr(collectContent.RedAttr);
                break;
            default:
                break;
        }

        // Only the first attribute string is shown; an empty or missing list clears the label.
        if (techList != null && techList.Count > 0)
        {
            lab_attr.Text = techList[0];
        }
        else
        {
            lab_attr.Text = string.Empty;
        }

        // Quality 0 or below means not yet collected, so the icon, frames and boss mark are
        // greyed.
        if (curQuality <= 0)
        {
            tex_icon.SetGrayscale(true);
            tex_quality.SetGrayscale(true);
            spr_quality.SetGrayscale(true);
            spr_isBoss.SetGrayscale(true);
        }
        else
        {
            tex_icon.SetGrayscale(false);
            tex_quality.SetGrayscale(false);
            spr_quality.SetGrayscale(false);
            spr_isBoss.SetGrayscale(false);
        }

        // The frame index is quality minus one, clamped at 0: qualities 0 and 1 both use index 0,
        // and quality 7 uses index 6.
        spr_quality.spriteName = DEFINE.ITEM_FRAME_NAME[curQuality < 1 ? 0 : curQuality - 1];
    }

    private void NpcLoadComplete()
    {
        // The loaded model is placed at the entry's stored position and turned 180 degrees about
        // the Y axis.
        npcLoading.avatarObj.transform.localPosition = cameraPos;
        npcLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
    }

    public void Release()
    {
        // Does nothing when no model was ever loaded.
        if (npcLoading != null)
        {
            npcLoading.Release(eObjectDestroyType.Memory);
        }
    }
}
