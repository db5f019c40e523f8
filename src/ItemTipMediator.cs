/*
 * Builds and places the item tooltip panels. A BaseItemTip subclass resolves its UI elements in
 * AddEvent, and SetItemInfo then opens the panel. The open callback runs SetItemDetail, which
 * fills the labels, adds attribute and suit rows, and keeps a running height. That height is used
 * to stack each section and, at the end, to size the background and position the panel. For
 * equipment with comparison enabled, SetItemInfo also opens the left and right tip mediators
 * showing the worn items of the same type. ItemTipComponent adds one use-effect row to a dynamic
 * list and grows the caller's height.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared tooltip logic for the main, left and right item tip panels; each subclass only supplies
/// its panel name.
/// </summary>
public class BaseItemTip:BaseMediator
{
	CSprite spr_tipsBg;
	CSprite itemquality;
	CUITexture itemTexture;
	CUITexture itemqualitybg;
	CSprite spr_question;
	CUITexture tex_jewel;
	CSprite spr_hole;
	CLabel lab_itemName;
	CLabel lab_level;
	CSprite spr_goldIcon;
	CLabel lab_price_key;
	CLabel lab_price;
	CLabel lab_extraSkill;
	CLabel lab_extraSkillName;
	CLabel lab_extraSkillDes;
	CLabel lab_ExtraSkill2;
	/// <summary>
	/// Parent of the extra-skill name label, so the whole extra-skill block can be shown, hidden
	/// and moved as one.
	/// </summary>
	Transform m_extraSkillTrans;
	CLabel lab_itemdes;
	CLabel lab_fumo;
	/// <summary>
	/// Row list for per-attribute and use-effect rows; it is cleared at the start of each
	/// SetItemDetail so repeated calls do not stack rows.
	/// </summary>
	CDynamicComponent m_dynamicComponent;
	CDynamicComponent m_suitComonent;
	
	/// <summary>
	/// The third argument is a list of three component names; "component_item_tip" is the one
	/// ItemTipComponent adds through AddItem.
	/// </summary>
	public BaseItemTip(string panelName)
		: base(panelName,new string[]{"component_equip_tip","component_item_tip","component_suit_tips"})
	{
	}
	
	protected override void ResetLabelLanguage()
	{
		base.ResetLabelLanguage();
	}
	
	/// <summary>
	/// Must run before SetItemDetail, which uses most of these fields without null checks; only
	/// spr_question, lab_itemdes and some lab_ExtraSkill2 uses are checked.
	/// </summary>
	protected override void AddEvent()
	{
		base.AddEvent();
		spr_tipsBg = panel.GetElementBase ("(Sprite)tipsbg") as CSprite;
		itemquality = panel.GetElementBase ("(Sprite)itemqualityfloor2") as CSprite;
		itemTexture = panel.GetElementBase ("(Texture)itemicon2") as CUITexture;
		itemqualitybg = panel.GetElementBase ("(Texture)itemqualitybg2") as CUITexture;
		// Looked up with a second argument of false, and every later use of spr_question checks it
		// for null.
		spr_question = panel.GetElementBase ("(Sprite)question", false) as CSprite;
		tex_jewel = panel.GetElementBase ("(Texture)jewel") as CUITexture;
		spr_hole = panel.GetElementBase ("(Sprite)hole") as CSprite;

		lab_itemName = panel.GetElementBase ("(Label)name") as CLabel;
		lab_level = panel.GetElementBase ("(Label)level") as CLabel;
		lab_price_key = panel.GetElementBase("(Label)price_key") as CLabel;
		lab_price = panel.GetElementBase("(Label)price_value") as CLabel;
		spr_goldIcon = panel.GetElementBase("(Sprite)goldicon") as CSprite;
		lab_extraSkillName = panel.GetElementBase ("(Label)extraskillname") as CLabel;
		lab_extraSkillDes = panel.GetElementBase ("(Label)extraskilldes") as CLabel;
		lab_extraSkill = panel.GetElementBase ("(Label)extraskill") as CLabel;
		m_extraSkillTrans = lab_extraSkillName.ElementObj.transform.parent;
		lab_ExtraSkill2 = panel.GetElementBase ("(Label)extraskill2") as CLabel;
		lab_itemdes = panel.GetElementBase ("(Label)itemdes") as CLabel;
		lab_fumo = panel.GetElementBase("(Label)isfumo") as CLabel;

		m_dynamicComponent = panel.GetElementBase ("(DynamicComponent)itemattr") as CDynamicComponent;
		m_suitComonent = panel.GetElementBase ("(DynamicComponent)suitcomponent") as CDynamicComponent;
		
		// SetItemDetail reads this 0.8 scale back to convert the background size into on-screen
		// size when placing the panel.
		panel.ElementObj.transform.localScale = Vector3.one * 0.8f;
	}

	/// <summary>
	/// Fills the tip for one item and positions it by posIndex; height starts at 150 and grows as
	/// each section is placed at y = -height.
	/// </summary>
	protected virtual void SetItemDetail(ItemData data,int posIndex)
	{
		int colorIndex = 0;
		int height = 150;
		m_dynamicComponent.ClearItem ();
		m_suitComonent.ClearItem ();
		
		// Orders attributes by ascending key (see CompareAttr) so rows appear in key order.
		data.SortItemAttr (CompareAttr);
		if(lab_itemdes != null)
		{
			lab_itemdes.Text = string.Empty;
		}
		int itemid = data.ItemID;
		// Integer division picks the leading digit group, e.g. 30000123 / 10000000 = 3. Only 3 and
		// 4 are handled below; any other value only updates the quality frame, background and
		// position.
		int huanhao = itemid/10000000;
		if (huanhao == 4) {
			ItemContent ic = HolderManager.m_ItemHolder.GetStaticInfo(itemid);
			if(ic != null && ic.Sort == 10)
			{
				MapFixedAttrComponent mfac = new MapFixedAttrComponent(m_dynamicComponent,ic.ExtraArg);
				height +=30;
			}
		}
		
		// Each non-null attribute adds a 30-unit row, e.g. an equipment item with 4 attributes
		// reaches 150 + 4*30 = 270 before the later sections.
		for (int i =0, icount =data.ItemAttrCount; i < icount ; i++) {
			ItemAttr curAttribute = data.GetItemAttr (i);
			if(curAttribute == null) continue;
			
			if(huanhao == 3)
			{
				EquipTipComponent attribute = new EquipTipComponent(m_dynamicComponent,(eEquipAttr)curAttribute.Key,curAttribute.Value);
				height +=30;
			}else if(huanhao == 4)
			{
				ItemContent ic = HolderManager.m_ItemHolder.GetStaticInfo(itemid);
				if(ic != null && ic.Sort == 10)
				{
					MapAttrComponent mfac = new MapAttrComponent(m_dynamicComponent,curAttribute.Key,curAttribute.Value);
					height += 30;
				}
			}
		}

		switch(huanhao)
		{
			case 3:
			case 4:
			{
				if(huanhao == 3)
				{
					if(spr_question != null)
					{
						// Equipment with no rolled attributes shows the question sprite.
						if(data.ItemAttrCount <= 0)
						{
							spr_question.SetActive(true);
						}else
						{
							spr_question.SetActive(false);
						}
					}
					
					// Three cases: no hole hides both sprites, an empty hole shows the hole
					// sprite, and a socketed jewel shows its icon.
					byte holenum = data.HasHole;
					if(holenum != 0)
					{
						int jewelID = data.JewelID;
						if(jewelID != 0)
						{
							ItemContent jewel = HolderManager.m_ItemHolder.GetStaticInfo(jewelID);
							if(jewel != null)
							{
								tex_jewel.SetActive(true);
								spr_hole.SetActive(false);
								UITool.LoadIconTexture(tex_jewel,jewel.m_icon,eResType.ItemOrEquip);
							}
						}else
						{
							tex_jewel.SetActive(false);
							spr_hole.SetActive(true);
						}
					}else
					{
						spr_hole.SetActive(false);
						tex_jewel.SetActive(false);
					}

					EquipContent ec = HolderManager.m_EquipHolder.GetStaticInfo(itemid);
					if(ec != null)
					{
						UITool.LoadIconTexture(itemTexture,ec.ModelLoader.Icon,eResType.ItemOrEquip);
					}
					// Leaves the switch, so the labels keep their previous text; colorIndex is
					// still 0 for the quality frame and background.
					if(ec == null) break;
					
					// With no attributes the name shows the static UseLevel, otherwise the item's
					// own EquipLevel.
					if(data.ItemAttrCount <=0)
					{
						lab_itemName.Text = Common.GetText(ec.Name) + " Lv." +ec.UseLevel;
					}else
					{
						lab_itemName.Text = Common.GetText(ec.Name) + " Lv." +data.EquipLevel;
					}

					lab_itemName.SetColor(Common.GetQualityColor(data.Quality));
					
					lab_level.Text = Common.GetText(2000100) + ec.UseLevel;
					// The level line turns red when the avatar's level is below the requirement.
					if(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level < ec.UseLevel)
					{
						lab_level.SetColor(Color.red);
					}else
					{
						lab_level.SetColor(Color.white);
					}
					if(lab_ExtraSkill2 != null)
					{
						lab_ExtraSkill2.Text = string.Empty;
					}
					
					// Quality 1 maps to index 0; the value is clamped after the switch.
					colorIndex = data.Quality-1;
					
					int ExtraSkill = data.ExtraSkill;
					// Equip type 6 shows the extra-skill block 30 units below the current height
					// and reserves 160. Other types show the EquipSpecial description, placed at
					// -height and growing height by the label's rendered height + 20.
					if(ExtraSkill != 0)
					{
						if(ec.EquipType == 6)
						{
							
							m_extraSkillTrans.gameObject.SetActive(true);
							
							m_extraSkillTrans.localPosition = new Vector3(m_extraSkillTrans.localPosition.x,-height-30,0);
							
							ExtraSkillContent esc = HolderManager.m_ExtraSkillHolder.GetStaticInfo(ExtraSkill);
							
							if(esc != null)
							{
								lab_extraSkillName.Text = Common.GetText(esc.Name);
								
								lab_extraSkill.Text = Common.GetText(2000102);
								// Copies the description arguments into an object array for the
								// formatted text lookup.
								object[] arg =  new object[esc.CurrentDescArg.Count];
								for(int i = 0,icount = arg.Length;i < icount;i ++)
								{
									arg[i] = esc.CurrentDescArg[i];
								}
								lab_extraSkillDes.Text = Common.GetTextS((uint)esc.CurrentDesc,arg);
							}
							
							height += 160;
						}else
						{
							m_extraSkillTrans.gameObject.SetActive(false);
							EquipSpecialContent esc = HolderManager.m_EquipSpecialHolder.GetStaticInfo(ExtraSkill);
							if(esc != null && lab_itemdes != null)
							{
								lab_itemdes.Text =  Common.GetText(esc.Desc);
								lab_itemdes.ElementObj.transform.localPosition =  new Vector3(lab_itemdes.ElementObj.transform.localPosition.x,-height,lab_itemdes.ElementObj.transform.localPosition.z);
								
								if(!string.IsNullOrEmpty(lab_itemdes.Text))
								{
									height += lab_itemdes.MyLabel.height + 20;
								}
							}
						}
						
					}else
					{
						m_extraSkillTrans.gameObject.SetActive(false);
					}
					
					// A second special effect is placed like the description above, at -height,
					// and adds its label height + 20.
					int ExtraSkill2 = data.ExtraSkill2;
					if(ExtraSkill2 != 0)
					{
						EquipSpecialContent esc = HolderManager.m_EquipSpecialHolder.GetStaticInfo(ExtraSkill2);
						if(esc != null && lab_ExtraSkill2 != null)
						{
							lab_ExtraSkill2.Text =  Common.GetText(esc.Desc);
							lab_ExtraSkill2.ElementObj.transform.localPosition =  new Vector3(lab_ExtraSkill2.ElementObj.transform.localPosition.x,-height,lab_ExtraSkill2.ElementObj.transform.localPosition.z);
							
							if(!string.IsNullOrEmpty(lab_ExtraSkill2.Text))
							{
								height += lab_ExtraSkill2.MyLabel.height + 20;
							}
						}
					}
					// For a worn item the suit check counts every worn item ID; otherwise it
					// counts only this item.
					List<int> equipIDs = new List<int>();
					if(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.IsEquip(data))
					{
						List<ItemData> itemdatas = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
						foreach(ItemData itemdata in itemdatas)
						{
							equipIDs.Add (itemdata.ItemID);
						}
					}else
					{
						equipIDs.Add (itemid);
					}
					
					m_suitComonent.ElementObj.transform.localPosition = new Vector3(0,-height);
					Dictionary<int,List<int>> suitList = new Dictionary<int, List<int>>();
					Dictionary<int,SuitContent> SuitDict = HolderManager.m_SuitHolder.GetDict();
					List<byte> SuitType = new List<byte>();
					// Groups the worn members of each suit that contains this item. A suit type is
					// recorded only when a suit's first matching member is added, and later suits
					// of an already recorded type are skipped.
					foreach(KeyValuePair<int,SuitContent> equip in SuitDict)
					{
						if(!equip.Value.EquipList.Contains(itemid)) continue;
						if(SuitType.Contains(equip.Value.SuitType)) continue;
						for(int i = 0,icount = equip.Value.EquipList.Count;i < icount;i ++)
						{
							if(equipIDs.Contains(equip.Value.EquipList[i]))
							{
								if(suitList.ContainsKey(equip.Key))
								{
									if(!suitList[equip.Key].Contains(equip.Value.EquipList[i]))
									{
										suitList[equip.Key].Add(equip.Value.EquipList[i]);
									}
								}else
								{
									List<int> list = new List<int>();
									list.Add(equip.Value.EquipList[i]);
									suitList.Add(equip.Key,list);
									SuitType.Add(equip.Value.SuitType);
								}
							}
						}
					}
					
					// Suit rows are stacked inside the suit component. SetSuitInfo reports each
					// row's height through ref, e.g. rows of 80 and 60 put the second at y = -80
					// and add 140 to height.
					int suitheight =0;
					int suitoffset =0;
					foreach(KeyValuePair<int,List<int>> suit in suitList)
					{
						SuitTipComponent SuitTipC = new SuitTipComponent(m_suitComonent);
						SuitTipC.SetPosition(new Vector3(0,-suitoffset));
						suitheight =0;
						SuitTipC.SetSuitInfo(suit.Key,suit.Value,ref suitheight);
						suitoffset += suitheight;
						
						height += suitheight;
					}
					
					// Equipment shows a sell price only when it has attributes.
					if(data.ItemAttrCount >0)
					{
						lab_price_key.Text = Common.GetText(2000101);
						lab_price.Text  = SingletonObject<ItemManager>.GetInst().SellPrice(data).ToString();
						spr_goldIcon.SetActive(true);
					}else
					{
						lab_price_key.Text = string.Empty;
						lab_price.Text  = string.Empty;
						spr_goldIcon.SetActive(false);
					}
					
					byte fumo = data.FumoNum;
					if(fumo >= 1)
					{
						// The count is shown against a fixed maximum of 10.
						lab_fumo.Text = Common.GetText(2000126) + ":" + fumo + " / " + 10;
						lab_fumo.ElementObj.transform.localPosition =  new Vector3(lab_itemdes.ElementObj.transform.localPosition.x,-height,lab_itemdes.ElementObj.transform.localPosition.z);
						height += lab_fumo.MyLabel.height + 20;
					}else
					{
						lab_fumo.Text = string.Empty;
					}
				}else
				{
					// Non-equipment branch: the equipment-only sprites are hidden.
					if(spr_question != null)
					{
						spr_question.SetActive(false);
					}
					tex_jewel.SetActive(false);
					spr_hole.SetActive(false);
					
					ItemContent ic = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
					if(ic != null)
					{
						UITool.LoadIconTexture(itemTexture,ic.m_icon,eResType.ItemOrEquip);
						lab_level.Text = Common.GetText(2000100) + ic.Level;
						// Unlike the equipment branch, this branch checks that MyAvatarData is
						// non-null before comparing levels.
						if(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData != null && SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level < ic.Level)
						{
							lab_level.SetColor(Color.red);
						}else
						{
							lab_level.SetColor(Color.white);
						}
						
						colorIndex = ic.Quality-1;
						m_extraSkillTrans.gameObject.SetActive(false);
						lab_itemName.Text = Common.GetText(ic.Name);
						lab_itemName.SetColor(Common.GetQualityColor(ic.Quality));
						if(ic.ScriptID != 0)
						{
							// Adds a use-effect row; the constructor adds 40 to height through ref
							// for recognised use types.
							ItemTipComponent itemtip = new ItemTipComponent(m_dynamicComponent,(eItemUseType)ic.ScriptID,ic.ScriptArg,ref height);
						}
						if(lab_itemdes != null && ic.DescribeID != 0)
						{
							lab_itemdes.Text = Common.GetText(ic.DescribeID);
							lab_itemdes.ElementObj.transform.localPosition =  new Vector3(lab_itemdes.ElementObj.transform.localPosition.x,-height,lab_itemdes.ElementObj.transform.localPosition.z);
							if(!string.IsNullOrEmpty(lab_itemdes.Text))
							{
								// The description adds a fixed 100 rather than its label height.
								height += 100;
							}
						}
					}
					
					int price = SingletonObject<ItemManager>.GetInst().SellPrice(data);
					if(price > 0)
					{
						lab_price_key.Text = Common.GetText(2000101);
						lab_price.Text  = price.ToString();
						spr_goldIcon.SetActive(true);
					}else
					{
						lab_price_key.Text = string.Empty;
						lab_price.Text  = string.Empty;
						spr_goldIcon.SetActive(false);
					}
					lab_fumo.Text = string.Empty;
					lab_ExtraSkill2.Text = string.Empty;
				}
				break;
			}
		}
		
		// Clamps colorIndex to the quality-floor array range, e.g. quality 0 gives -1, which
		// becomes 0.
		int equipColorCount = DEFINE.EQUIP_QULITY_ITEM_FROOL.Length;
		if(colorIndex >= equipColorCount)
		{
			colorIndex = equipColorCount - 1;
		}
		if(colorIndex <= 0)
		{
			colorIndex = 0;
		}
		
		string qualityfloor = DEFINE.EQUIP_QULITY_ITEM_FROOL[colorIndex];
		itemquality.SetSprite(qualityfloor);
		
		UITool.LoadIconTexture(itemqualitybg,DEFINE.EQUIP_QULITY_ITEM_ICON[colorIndex],eResType.Public);
		
		// The background gets 10 units of padding below the last section.
		spr_tipsBg.MySprite.height = height+10;
		m_dynamicComponent.RepositionNow();
		
		// Common.GetTipsPos receives the scaled background size, so the placement matches the
		// panel's 0.8 scale.
		float scale = panel.ElementObj.transform.localScale.x;
		panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_tipsBg.MySprite.width*scale,spr_tipsBg.MySprite.height*scale,posIndex);
	}
	
	/// <summary>
	/// Returns at once on null data. SetItemDetail runs in the Open callback, while the comparison
	/// tips below are opened right after the call to Open.
	/// </summary>
	public void SetItemInfo(ItemData data,bool ShowCompare,int posIndex=0)
	{
		if(data == null) return;
		LoadUICallback callback = delegate {
			SetItemDetail(data,posIndex);
		};
		
		Open(callback);
		
		// Comparison applies only when requested and the ID's leading group equals
		// eGoodsType.Equip.
		if(ShowCompare && data.ItemID/10000000 == (int)eGoodsType.Equip)
		{
			EquipContent eq = HolderManager.m_EquipHolder.GetStaticInfo (data.ItemID);
			if(eq != null)
			{
				List<ItemData> equipdatas = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
				ItemData leftData = null;
				ItemData rightData = null;
				
				// The first pass records whether slots 3 and 4 are filled; the ring placement
				// below uses this.
				bool CanUseLeftRing = false;
				bool CanUseRightRing = false;
				foreach(ItemData equipdata in equipdatas)
				{
					if(equipdata.Pos == 3)
					{
						CanUseLeftRing = true;
					}
					if(equipdata.Pos == 4)
					{
						CanUseRightRing = true;
					}
				}
				
				foreach(ItemData equipdata in equipdatas)
				{
					EquipContent deq = HolderManager.m_EquipHolder.GetStaticInfo (equipdata.ItemID);
					if(deq == null)continue;
					// Only worn items with a nonzero Pos and the same EquipType are compared;
					// types other than the five listed open no comparison tip.
					if(equipdata.Pos != 0 && eq.EquipType ==  deq.EquipType)
					{
						switch(eq.EquipType)
						{
						case (byte)eEquipType.Head:
						case (byte)eEquipType.Foot:
						case (byte)eEquipType.Necklace:
						case (byte)eEquipType.Hallows:
						{
							
							Vector3 mousePos = Input.mousePosition;
							int pos = 0;
							// The left tip goes to slot 1 when the cursor is in the left half of
							// the screen, otherwise to slot -1.
							if(mousePos.x <= Screen.width/2f)
							{
								pos = 1;
							}else
							{
								pos = -1;
							}
							leftData = equipdata;
							
							SingletonObject<ItemTipsLeftMediator>.GetInst().Open(()=>{
								SingletonObject<ItemTipsLeftMediator>.GetInst().SetItemInfo(leftData,false,pos);
								SingletonObject<ItemTipsLeftMediator>.GetInst().SetHasEquip(Common.GetText(2000103));
							});
							
							break;
						}
							
						case (byte)eEquipType.Ring:
						{
							Vector3 mousePos = Input.mousePosition;
							int leftPosIndex =0 ;
							int rightPosIndex = 0;
							// The screen is split into thirds: left third gives 1/2, right third
							// gives -2/-1, and the middle gives -1/1.
							if(mousePos.x <= Screen.width/3f)
							{
								leftPosIndex = 1;
								rightPosIndex = 2;
							}else if(mousePos.x >= Screen.width*2/3f)
							{
								leftPosIndex = -2;
								rightPosIndex = -1;
							}else
							{
								leftPosIndex = -1;
								rightPosIndex = 1;
							}
							
							// Slot 3 feeds the left tip and slot 4 the right tip, each with its
							// own suffix text.
							if(equipdata.Pos == 3)
							{
								leftData = equipdata;
								// With only the slot-3 ring worn, the left tip moves from -2 to -1
								// so it sits next to the main tip.
								if(!CanUseRightRing && leftPosIndex == -2)
								{
									leftPosIndex = -1;
								}
								SingletonObject<ItemTipsLeftMediator>.GetInst().Open(()=>{
									SingletonObject<ItemTipsLeftMediator>.GetInst().SetItemInfo(leftData,false,leftPosIndex);
									SingletonObject<ItemTipsLeftMediator>.GetInst().SetHasEquip(Common.GetText(2000103) + "(" +  Common.GetText(2000104)+")");
								});
							}else if(equipdata.Pos == 4)
							{
								rightData = equipdata;
								// With only the slot-4 ring worn, the right tip moves from 2 to 1.
								if(!CanUseLeftRing && rightPosIndex == 2)
								{
									rightPosIndex = 1;
								}
								SingletonObject<ItemTipsRightMediator>.GetInst().Open(()=>{
									SingletonObject<ItemTipsRightMediator>.GetInst().SetItemInfo(rightData,false,rightPosIndex);
									SingletonObject<ItemTipsRightMediator>.GetInst().SetHasEquip(Common.GetText(2000103) + "(" +  Common.GetText(2000105)+")");
								});
							}
							break;
						}
						}
					}
				}

			}
		}
		
	}
	
	/// <summary>
	/// Ascending order by Key; equal keys compare as 0.
	/// </summary>
	private int CompareAttr(ItemAttr a, ItemAttr b)
	{
		if(a.Key > b.Key) return 1;
		if(a.Key < b.Key) return -1;
		return 0;
	}
	
	/// <summary>
	/// Only the attribute rows are cleared here; suit rows are cleared at the start of
	/// SetItemDetail.
	/// </summary>
	protected override void Release()
	{
		base.Release ();
		if(m_dynamicComponent != null)m_dynamicComponent.ClearItem();
	}
}

/// <summary>
/// Main tooltip; its SetItemInfo call may open the left and right comparison tips.
/// </summary>
public class ItemTipMediator:BaseItemTip
{
	public ItemTipMediator():base("panel_ui_itemtips")
	{
	}
}

/// <summary>
/// Comparison tip whose extra label names the worn item's status; filled through SetHasEquip.
/// </summary>
public class ItemTipsLeftMediator:BaseItemTip
{
	CLabel lab_hasEquip;
	public ItemTipsLeftMediator():base("panel_ui_itemtips_left")
	{
	}
	
	protected override void AddEvent()
	{
		base.AddEvent();
		lab_hasEquip = panel.GetElementBase ("(Label)hasequip") as CLabel;
	}

	/// <summary>
	/// Needs AddEvent to have run; this file calls it inside the Open callback, after SetItemInfo.
	/// </summary>
	public void SetHasEquip(string text)
	{
		lab_hasEquip.Text = text;
	}
}

/// <summary>
/// Mirror of ItemTipsLeftMediator for the right-side comparison tip, used for the slot-4 ring.
/// </summary>
public class ItemTipsRightMediator:BaseItemTip
{
	CLabel lab_hasEquip;
	public ItemTipsRightMediator():base("panel_ui_itemtips_right")
	{
	}
	
	protected override void AddEvent()
	{
		base.AddEvent();
		lab_hasEquip = panel.GetElementBase ("(Label)hasequip") as CLabel;
	}
	
	public void SetHasEquip(string text)
	{
		lab_hasEquip.Text = text;
	}
}

/// <summary>
/// One use-effect row added to a dynamic component.
/// </summary>
public class ItemTipComponent
{
	CPanel m_panel;
	CLabel m_attr_key;
	CLabel m_attr_value;
	CLabel m_attr_alone;
	/// <summary>
	/// Adds a "component_item_tip" row and fills the key and value by use type. Recognised types
	/// add 40 to baseheight; any other type leaves both labels blank and the height unchanged.
	/// </summary>
	public ItemTipComponent(CDynamicComponent equipTipComponent,eItemUseType attrType,string value,ref int baseheight)
	{
		m_panel = equipTipComponent.AddItem("component_item_tip");
		m_attr_key = m_panel.GetElementBase("(Label)attr_key") as CLabel;
		m_attr_key.SetActive(true);
		m_attr_value = m_panel.GetElementBase("(Label)attr_value") as CLabel;
		m_attr_value.SetActive(true);
		m_attr_alone = m_panel.GetElementBase("(Label)attr_alone") as CLabel;
		// The alone label is blanked every time and never filled here.
		m_attr_alone.Text = string.Empty;
		switch(attrType)
		{
		case eItemUseType.AddHP :
			m_attr_key.Text = Common.GetText(1500005);
			// The value is parsed as a number, divided by 100 and shown with a percent sign, e.g.
			// "2500" becomes "25%".
			m_attr_value.Text = (MyConvert_Convert.ToSingle(value)/100).ToString() + "%";
			baseheight +=40;
			break;
		case eItemUseType.AddPower :
			m_attr_key.Text = Common.GetText(1500006);
			m_attr_value.Text = (MyConvert_Convert.ToSingle(value)/100).ToString() + "%";
			baseheight +=40;
			break;
		case eItemUseType.AddExp :
			m_attr_key.Text = Common.GetText(1500004);	
			m_attr_value.Text = value.ToString();
			baseheight +=40;
			break;
		case eItemUseType.AddStrength :
			m_attr_key.Text =Common.GetText(1500001);
			m_attr_value.Text = value.ToString();
			baseheight +=40;
			break;
		case eItemUseType.AddAgility :
			m_attr_key.Text = Common.GetText(1500002);
			m_attr_value.Text = value.ToString();
			baseheight +=40;
			break;
		case eItemUseType.AddIntelligence :
			m_attr_key.Text = Common.GetText(1500003);
			m_attr_value.Text = value.ToString();
			baseheight +=40;
			break;
		case eItemUseType.ForgetSkill :
			m_attr_key.Text = Common.GetText(1500014);
			m_attr_value.Text =Common.GetText(1500015)+ value.ToString();
			baseheight +=40;
			break;
		case eItemUseType.MaxLevel :
			m_attr_key.Text = Common.GetText(1500016);
			m_attr_value.Text = value.ToString();
			baseheight +=40;
			break;
		case eItemUseType.MaxSkillLevel :
			m_attr_key.Text =Common.GetText(1500017);
			m_attr_value.Text = value.ToString();
			baseheight +=40;
			break;
		default:
			m_attr_key.Text = string.Empty;
			m_attr_value.Text = string.Empty;
			break;
		}
	}
	
}
