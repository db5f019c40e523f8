/*
 * Tip shown while a skill, talent or race-skill icon is held: the skill's icon, name, level and
 * description at that level (SkillManager fills the description arguments), and its cooldown. The
 * tip kind (0 a skill; 1 a talent, 2 a companion talent, 3 a race skill) decides whether a level
 * is shown: talents have none. Callers close it when the press ends.
 */
using UnityEngine;

public class SkillTipMediator : BaseMediator
{
    private CSprite spr_tipsBg;
    private CUITexture tex_icon;
    private CLabel lab_name;
    private CLabel lab_level;
    private CLabel lab_describe;
    private CLabel lab_cd;

    public SkillTipMediator()
        : base("panel_ui_skilltips")
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        spr_tipsBg = panel.GetElementBase("(Sprite)tipsbg", true) as CSprite;
        tex_icon = panel.GetElementBase("(Texture)icon", true) as CUITexture;
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_level = panel.GetElementBase("(Label)level", true) as CLabel;
        lab_describe = panel.GetElementBase("(Label)describe", true) as CLabel;
        lab_cd = panel.GetElementBase("(Label)cd", true) as CLabel;
    }

    /// <summary>
    /// Shows the upgradeable skill content at level; tipType is the tip kind.
    /// </summary>
    public void SetSkillInfo(SkillUpContent content, int level = 1, byte tipType = 0)
    {
        if (content == null)
        {
            return;
        }
        Open(delegate()
        {
            UITool.LoadShieldIcon(eResType.Skill, tex_icon, content.SkillIcon, eShieldHeadIconType.Round);
            lab_name.Text = Common.GetText(content.SkillName);
            if (tipType == 0)
            {
                lab_level.SetActive(true);
                lab_level.Text = "LV " + level.ToString();
            }
            else
            {
                lab_level.SetActive(false);
            }
            lab_describe.Text = SingletonObject<SkillManager>.GetInst().GetSkillDesArgs(content, level > 0 ? level : 1);
            ShowCD(content.CD);
            PlaceTip();
        });
    }

    /// <summary>
    /// Shows a plain skill (a companion's active skill): its icon and cooldown.
    /// </summary>
    public void SetSkillInfo(SkillContent content)
    {
        if (content == null)
        {
            return;
        }
        Open(delegate()
        {
            UITool.LoadIconTexture(tex_icon, content.Icon, eResType.Skill, null, true);
            lab_name.Text = string.Empty;
            lab_level.SetActive(false);
            lab_describe.Text = string.Empty;
            ShowCD(content.CD);
            PlaceTip();
        });
    }

    private void ShowCD(float seconds)
    {
        if (seconds > 0f)
        {
            lab_cd.SetActive(true);
            lab_cd.Text = "CD " + seconds.ToString("0.#") + "s";
        }
        else
        {
            lab_cd.SetActive(false);
        }
    }

    private void PlaceTip()
    {
        panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_tipsBg.MySprite.width, spr_tipsBg.MySprite.height);
    }
}
