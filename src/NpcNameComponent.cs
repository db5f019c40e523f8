/*
 * Builds one NPC's name tag. The constructor adds a tag item to the mediator's dynamic component,
 * fills in the name and hides the bubble. It then sets up an NpcNameUpdatePos with the NPC's
 * position, height and the world camera so the tag can track the NPC. onNpcClick sends the NPC's
 * key to NpcUIManager unless the UI is locked.
 */
using UnityEngine;

public class NpcNameComponent
{
    public CPanel panel;
    private Vector3 npcPos = Vector3.zero;
    private CHomeBaseNpc homeBaseNpc;
    private CSprite m_sprPop;
    private CLabel _sprSystemName;
    private uint mLeftTime = new uint();
    float mTime = 0f;

    NpcNameUpdatePos m_pNamePos = null;
    public NpcNameComponent( NpcMediator npc, CHomeBaseNpc homenpc)
    {
        homeBaseNpc = homenpc;
        panel = npc.CdynamicNameComponent.AddItem("component_npcname", true);
        m_sprPop = panel.GetElementBase("(Sprite)pop") as CSprite;
        _sprSystemName = panel.GetElementBase("(Label)systemname") as CLabel;
        CButton btn_name = panel.GetElementBase("(Button)npcname") as CButton;
        btn_name.SetClickDelegate(onNpcClick);
        SetBubbleActive(false);

        // A name ID of 0 means no name, so the label is left empty.
        if (homenpc.homeNpcLoader.Name != 0)
        {
            _sprSystemName.Text = Common.GetText(homenpc.homeNpcLoader.Name);
        }
        else
        {
            _sprSystemName.Text = string.Empty;
        }

        _sprSystemName.MakePixelPerfect();

        npcPos = homenpc.npcposition;
        // An NpcNameUpdatePos already on the item is reused; otherwise one is added.
        m_pNamePos = panel.ElementObj.GetComponent<NpcNameUpdatePos>();
        if (m_pNamePos == null)
        {
            m_pNamePos = panel.ElementObj.AddComponent<NpcNameUpdatePos>();
        }
        m_pNamePos.npcHightFix = homenpc.homeNpcLoader.height;
        
        m_pNamePos.npcPos = npcPos;
        m_pNamePos.panel = panel;
        m_pNamePos.bSaveFrist = true;
        m_pNamePos.worldCamera = SingletonObject<CCamera>.GetInst().GetCamera();
    }

    void onNpcClick(CButton source = null)
    {
        // Clicks are ignored while the UI is locked.
        if (SingletonObject<UIManager>.GetInst().IsLocked == true) return;
        if (homeBaseNpc != null)
        {
            uint npcId = (uint)homeBaseNpc.homeNpcLoader.Key;
            SingletonObject<NpcUIManager>.GetInst().SetDestPosition(npcId);
        }
    }

    public void SetBubbleActive(bool active)
    {
        m_sprPop.SetActive(active);
    }

    public CHomeBaseNpc HomeBaseNpc
    {
        get
        {
            return homeBaseNpc;
        }
    }
}
