/*
 * Draws one equipment slot that shows the item icon and, for an item with a socket, either an
 * empty-socket marker or the fitted jewel's icon. SetItem refreshes the slot from an ItemData and
 * also clears any effect started by CreateParticle. That effect's load callback moves it into
 * place and hides one of its child objects.
 */
using UnityEngine;

public class HoleComponent
{
    private CUITexture tex_bg;
    private CUITexture tex_item;
    private CUITexture tex_jewel;
    private CSprite spr_hole;

    public HoleComponent(CDynamicComponent parent, TextrueClickDelegate OnClickItem)
    {
        CPanel holeItem = parent.AddItem("component_holeitem");
        // Places the new item at its parent's origin.
        holeItem.ElementObj.transform.localPosition = Vector3.zero;
        tex_bg = holeItem.GetElementBase("(Texture)griditem") as CUITexture;
        UITool.LoadIconTexture(tex_bg, "floor_partnermelee_countdown", eResType.Public);
        tex_item = holeItem.GetElementBase("(Texture)currItem") as CUITexture;
        tex_item.SetClickDelegate(OnClickItem);
        tex_jewel = holeItem.GetElementBase("(Texture)jewel") as CUITexture;
        spr_hole = holeItem.GetElementBase("(Sprite)hole") as CSprite;
        // The socket marker stays hidden until SetItem finds an empty socket.
        spr_hole.SetActive(false);
    }

    #region SetItem
    public void SetItem(ItemData data)
    {
        // Clears any particle from an earlier CreateParticle so a refreshed slot starts without
        // the effect.
        tex_bg.ReleaceParticle(eObjectDestroyType.Memory);
        if (data == null)
        {
            tex_item.texture = null;
            spr_hole.SetActive(false);
            tex_jewel.SetActive(false);
        }
        else
        {
            EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
            // If the ID has no equipment entry, nothing below runs, so the icon, marker and jewel
            // keep their previous state.
            if (content != null)
            {
                UITool.LoadIconTexture(tex_item, content.ModelLoader.Icon, eResType.ItemOrEquip, null, true);

                // HasHole is compared with 1; any other value hides both the marker and the jewel.
                if (data.HasHole == 1)
                {
                    int jewelID = data.JewelID;
                    if (jewelID == 0)
                    {
                        spr_hole.SetActive(true);
                        tex_jewel.SetActive(false);
                    }
                    else
                    {
                        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(jewelID);
                        // If the jewel ID has no item entry, the marker is still hidden but the
                        // jewel texture keeps whatever visibility it had before.
                        if (itemContent != null)
                        {
                            tex_jewel.SetActive(true);
                            UITool.LoadIconTexture(tex_jewel, itemContent.m_icon, eResType.ItemOrEquip, null, true);
                        }
                        spr_hole.SetActive(false);
                    }
                }
                else
                {
                    spr_hole.SetActive(false);
                    tex_jewel.SetActive(false);
                }
            }
        }
    }
    #endregion

    #region CreateParticle
    public void CreateParticle()
    {
        tex_bg.CreateParticle(10000703, LoadCallback);
    }

    private void LoadCallback(params object[] args)
    {
        if (tex_bg.EffectObj != null && tex_bg.EffectObj.EffectObj != null)
        {
            // The effect is offset slightly from the background's origin.
            tex_bg.EffectObj.EffectObj.transform.localPosition = new Vector3(4.21f, -1.1f, 0f);
            // 关闭圈圈图标的白色特效
            Transform effectTrans = tex_bg.EffectObj.EffectObj.transform.Find("xinguanqia_jingying/3_2");
            if(effectTrans != null)
            {
                effectTrans.gameObject.SetActive(false);
            }
        }
    }
    #endregion
}
