/*
 * Hands out overhead widgets from one shared billboard panel whose base is given three component
 * templates. AddHpFrame opens the panel on first use. OpenCallBack then adds an item chosen by NPC
 * sort and passes it to the caller's callback.
 */
using UnityEngine;

/// <summary>
/// 头顶血条管理类
/// 
/// 使用注意：
/// 显示类型分两类：
///     A. Boss等需要显示名字的，放在eNpcSortType.ChapterBoss 
///     B. 小怪等显示颜色血条的，放在eNpcSortType.NormalMonster 
///     
/// </summary>
public class HpFrameMediator : BillboardMediator
{
	public HpFrameMediator() 
        :base("panel_ui_fightblood", "(DynamicComponent)fightblood", 
        new string[] { "component_ui_fightblood","component_ui_bossblood" ,"component_mercenaryname" })
	{
	}

    /// <summary>
    /// 回调，将获得的血条添加到Npc上
    /// </summary>
    /// <param name="npcSort">NPC类型， 决定显示样式</param>
    /// <param name="callBack">委托方法</param>
	public void AddHpFrame(AddHpCallBack callBack,eNpcSortType npcSort = eNpcSortType.NormalMonster)
	{
        // On first use, the item is created inside Open's completion callback. Later calls create
        // it immediately.
        if (isFirstOpen)
        {
            Open(() =>
                {
                    OpenCallBack(callBack, npcSort);
                });
        }
        else
        {
            OpenCallBack(callBack, npcSort);
        }
       
	}
	
    /// <summary>
    /// 打开后执行的回调
    /// </summary>
    /// <param name="callBack">存放CPanel的委托</param>
    /// <param name="npcSort">NPC类型</param>
    void OpenCallBack(AddHpCallBack callBack,eNpcSortType npcSort = eNpcSortType.NormalMonster)
    {
        CPanel panel = null;
        // Normal monsters and ghosts share the plain bar. Leader, elite and boss share the boss
        // bar. Mercenaries get the name component, the only call passing true. Any other sort
        // leaves panel null, and the callback still receives that null.
        switch (npcSort)
        {
            case eNpcSortType.NormalMonster:
                panel = m_pDymComponent.AddItem("component_ui_fightblood",false);
                break;
            case eNpcSortType.LeaderMonster:
            case eNpcSortType.EliteMonster:
            case eNpcSortType.ChapterBoss:
                panel = m_pDymComponent.AddItem("component_ui_bossblood", false);
                break;
            case eNpcSortType.Mercenary:
                panel = m_pDymComponent.AddItem("component_mercenaryname", true);
                break;

            case eNpcSortType.Ghost:
                panel = m_pDymComponent.AddItem("component_ui_fightblood",false);
                break;
        }
 
        if (callBack != null)
        {
            callBack(panel);
        }
    }

   
}
