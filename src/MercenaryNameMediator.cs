/*
 * Name tag over the player's companion in the home scene: the companion's name in its quality
 * colour, kept over the companion's model each frame. SetName is called when the companion's model
 * has loaded, ClearName when it goes away.
 */
using UnityEngine;

public class MercenaryNameMediator : BillboardMediator
{
    private const float NAME_HEIGHT = 2.5f;

    private CPanel m_namePanel;
    private CLabel lab_name;
    private GameObject m_mercenaryObj;

    public MercenaryNameMediator()
        : base("panel_ui_mercenaryname", "(DynamicComponent)mercenaryname", new string[] { "component_mercenaryname" })
    {
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        SetCamera(SingletonObject<CCamera>.GetInst().GetCamera());
    }

    public override void Update()
    {
        base.Update();
        if (m_namePanel == null)
        {
            return;
        }
        if (m_mercenaryObj == null)
        {
            ClearName();
            return;
        }
        UpdatePosition(m_namePanel, m_mercenaryObj.transform.position + Vector3.up * NAME_HEIGHT);
    }

    /// <summary>
    /// Puts the name of the companion data over the model object o.
    /// </summary>
    public void SetName(MercenaryData data, GameObject o)
    {
        if (data == null || o == null)
        {
            return;
        }
        if (!IsOpen)
        {
            Open();
        }
        if (m_namePanel == null)
        {
            m_namePanel = m_pDymComponent.AddItem("component_mercenaryname", true);
            lab_name = m_namePanel.GetElementBase("(Label)name", true) as CLabel;
        }
        m_mercenaryObj = o;
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content != null)
        {
            lab_name.Text = Common.GetText(content.Name);
            lab_name.SetColor(Common.GetQualityColor(content.Quality));
        }
        else
        {
            lab_name.Text = string.Empty;
        }
        UpdatePosition(m_namePanel, o.transform.position + Vector3.up * NAME_HEIGHT);
    }

    /// <summary>
    /// Removes the companion's name tag.
    /// </summary>
    public void ClearName()
    {
        if (m_namePanel != null)
        {
            RemoveItem(m_namePanel);
            m_namePanel = null;
            lab_name = null;
        }
        m_mercenaryObj = null;
    }
}
