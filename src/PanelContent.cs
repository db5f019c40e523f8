/*
 * Fills a UI panel layout record from a parsed row and types a holder to it; the five flags come
 * from bool slots 0 to 4 in declaration order, and Depth is the only own int, at slot 1.
 */
using UnityEngine;
using System;

/// <summary> 面板表格内容 </summary>
[Serializable]
public class PanelContent : BaseContent
{
	public string PanelName;		// 面板名字
	public byte UIType;				// 排版类型
	public byte AnchorDot;			// 锚点位置：0屏幕底部，1屏幕中央，2屏幕顶部
	public bool IsFixed;			// 是否是固定位置。比如英雄头像，左上角设置等
	public bool IsConflict;			// 上层面板弹出时,是否隐藏其他面板,防止点击冲突
	public int Depth;				// 深度控制
	public bool PopWindow;			// 是否弹出短面板
	public bool AddCollider;		// 是否添加collider
	public bool IsFade;				//是否淡出

	public PanelContent() : base() { }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        PanelName = element.stringList[0];
        UIType = element.byteList[0];
        // AnchorDot is stored as read; codes outside 0 to 2 are not turned away here.
        AnchorDot = element.byteList[1];
        IsFixed = element.boolList[0];
        IsConflict = element.boolList[1];
        Depth = element.intList[1];
        PopWindow = element.boolList[2];
        AddCollider = element.boolList[3];
        IsFade = element.boolList[4];
    }
}

/// <summary> 面板数据管理 </summary>
public class PanelHolder : BaseHolder<PanelContent>
{
}
