/// <summary>
/// One tile of the equipment enhancement menu. Its type chooses the background art and title at
/// construction, and a click closes EquipStrengthMediator and opens the matching screen:
/// EquipRemakeMediator for Switch, HoleMediator for Hole and JewelMediator for Jewel. Close
/// releases all three background textures whatever the tile's type, so one call from any tile frees
/// the menu's art.
/// </summary>
public class EquipStrengthComponent
{
    private eEquipStrengthType m_type;
    private CUITexture tex_titleBg;
    private CUITexture tex_bg;
    private CLabel lab_title;
    public EquipStrengthComponent(CDynamicComponent parent, eEquipStrengthType type)
    {
        m_type = type;
        CPanel panel = parent.AddItem("component_equipstrength");
        tex_titleBg = panel.GetElementBase("(Texture)titlebg") as CUITexture;
        tex_bg = panel.GetElementBase("(Texture)bg") as CUITexture;
        tex_bg.SetClickDelegate(OnClickBg);
        lab_title = panel.GetElementBase("(Label)title") as CLabel;
        UITool.LoadIconTexture(tex_titleBg, "escort_title", eResType.Public, null, false);
        // A type outside the three cases keeps the title background but gets no picture and no
        // title text.
        switch (type)
        { 
            case eEquipStrengthType.Switch:
                UITool.LoadIconTexture(tex_bg, "equip_fumo", eResType.Public, null, false);
                lab_title.Text = Common.GetText(3500003);
                break;
            case eEquipStrengthType.Hole:
                UITool.LoadIconTexture(tex_bg, "equip_ronglian", eResType.Public, null, false);
                lab_title.Text = Common.GetText(3500004);
                break;
            case eEquipStrengthType.Jewel:
                UITool.LoadIconTexture(tex_bg, "card_xianji", eResType.Public, null, false);
                lab_title.Text = Common.GetText(3500005);
                break;
        }
    }

    private void OnClickBg(CUITexture texture)
    { 
        switch (m_type)
        { 
            case eEquipStrengthType.Switch:
                // The menu is closed before the target screen opens in every case.
                SingletonObject<EquipStrengthMediator>.GetInst().Close();
                SingletonObject<EquipRemakeMediator>.GetInst().Open();
                break;
            case eEquipStrengthType.Hole:
                SingletonObject<EquipStrengthMediator>.GetInst().Close();
                SingletonObject<HoleMediator>.GetInst().Open();
                break;
            case eEquipStrengthType.Jewel:
                SingletonObject<EquipStrengthMediator>.GetInst().Close();
                SingletonObject<JewelMediator>.GetInst().Open();
                break;
        }
    }
    public void Close()
    {
        UITool.ReleaseTexture("equip_fumo", eResType.Public);
        UITool.ReleaseTexture("equip_ronglian", eResType.Public);
        UITool.ReleaseTexture("card_xianji", eResType.Public);
        UITool.ReleaseTexture("escort_title", eResType.Public);
    }
}
