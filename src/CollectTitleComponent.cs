/// <summary>
/// One race tab on the collection screen, built from the "component_collect_select" template. Its
/// checkbox joins the CollectSelect toggle group and carries the race as its Index, which
/// CollectMediator reads back when the tab is checked. SetPhyple fills in the name and icon, and
/// SetLock shows or hides the lock overlay and enables or disables clicks. The red point is shown
/// only while the tab is unlocked and CollectManager reports one for this race.
/// </summary>
public class CollectTitleComponent
{
    private byte m_PhyleType;
    private CCheckbox checkbox_select;
    private CLabel lab_name;
    private CSprite spr_lock;
    private CUITexture tex_phyple;
    private CSprite spr_redpoint;
    private bool m_bLock;
    public CollectTitleComponent(CDynamicComponent parent,UIScrollView scrollview, byte phyleType, OnCheckBoxStateChange onStateChange)
    {
        CPanel panel = parent.AddItem("component_collect_select");
        m_PhyleType = phyleType;
        checkbox_select = panel.GetElementBase("(Toggle)select") as CCheckbox;
        checkbox_select.SetStateChange(onStateChange, eToggleGroup.CollectSelect);
        // The tab cannot be unchecked by clicking it again, so the group always keeps one race
        // selected.
        checkbox_select.MyCheckBox.optionCanBeNone = false;

        // CollectMediator.onStateChange parses this string back into a byte to learn which race
        // was picked.
        checkbox_select.Index = phyleType.ToString();

        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        spr_lock = panel.GetElementBase("(Sprite)lock") as CSprite;

        tex_phyple = panel.GetElementBase("(Texture)phyle") as CUITexture;

        // The drag handler is added only if the checkbox lacks one. It is pointed at the shared
        // scroll view so drags on the tab scroll the race list.
        UIDragScrollView dragScrollView = checkbox_select.ElementObj.transform.GetComponent<UIDragScrollView>();
        if (null == dragScrollView)
        {
            dragScrollView = checkbox_select.ElementObj.AddComponent<UIDragScrollView>();
        }
        dragScrollView.scrollView = scrollview;

        spr_redpoint = panel.GetElementBase("(Sprite)redpoint") as CSprite;
    }

    public byte PhyleType 
    {
        get { return m_PhyleType; }
    }
    public void SetPhyple(CollectLockContent content)
    {
        lab_name.Text = Common.GetPhyleString((ePhyleType)content.Race);
        UITool.LoadIconTexture(tex_phyple, content.PhypleSign, eResType.ItemOrEquip, null, true);
    }
    public bool IsChecked
    {
        set 
        {
            checkbox_select.IsChecked = value;
        }
    }


    public bool optionCanBeNone
    {
        set
        {
            checkbox_select.MyCheckBox.optionCanBeNone = value;
        }
    }
    /// <summary>
    /// Stores the lock flag before the red point check, because CheckRedPoint reads m_bLock.
    /// </summary>
    public void SetLock(bool locked)
    {
        m_bLock = locked;
        if (locked)
        {
            // The lock sprite's parent object is the thing shown or hidden, and the collider
            // switch stops clicks on a locked tab.
            spr_lock.ElementObj.transform.parent.gameObject.SetActive(true);
            checkbox_select.EnalbeCollider = false;
        }
        else
        {
            spr_lock.ElementObj.transform.parent.gameObject.SetActive(false);
            checkbox_select.EnalbeCollider = true;
        }
        CheckRedPoint();
    }

    /// <summary>
    /// 检查红点
    /// </summary>
    public void CheckRedPoint()
    {
        if (m_bLock)
        {
            spr_redpoint.SetActive(false);
        }
        else
        {
            spr_redpoint.SetActive(SingletonObject<CollectManager>.GetInst().ShowRedPoint(m_PhyleType));
        }
    }
}
