/*
 * Hosts name tags for town NPCs. Each tag is added to a dynamic component and registered by NPC
 * key in CHomeNpc's shared dictionary, and closing clears both.
 */
using System.Collections.Generic;

public class NpcMediator : BillboardMediator
{
    public NpcMediator()
        : base("panel_ui_npcname", "(DynamicComponent)npcname", new string[] { "component_npcname" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        UIPanel root = panel.GetUIPanel;
        root.renderQueue = UIPanel.RenderQueue.StartAt;
        // In StartAt mode this panel draws from render queue 2000 upward.
        root.startingRenderQueue = 2000;
    }
    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<CHomeNpc>.GetInst().NpcNameDic.Clear();
        this.ReleaseNpcName();
    }

    private List<NpcNameComponent> nameList = new List<NpcNameComponent>();
    public void InitHomeNpcName(CHomeBaseNpc npc)
    {
        //普通NPC
        NpcNameComponent com = new NpcNameComponent(this, npc);
        nameList.Add(com);

        // The first tag for a key is kept; a later NPC with the same key still gets a tag in
        // nameList but not in the dictionary.
        if (!SingletonObject<CHomeNpc>.GetInst().NpcNameDic.ContainsKey((uint)npc.homeNpcLoader.Key))
        {
            SingletonObject<CHomeNpc>.GetInst().NpcNameDic.Add((uint)npc.homeNpcLoader.Key, com);
        }
    }

    public CDynamicComponent CdynamicNameComponent
    {
        get
        {
            return this.m_pDymComponent;
        }
    }

    public void ReleaseNpcName()
    {
        // Nothing is cleared when the dynamic component is missing.
        if (m_pDymComponent != null)
        {
            m_pDymComponent.ClearItem();
            nameList.Clear();
        }
    }
}
