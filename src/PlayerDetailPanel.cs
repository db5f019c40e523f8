/*
 * Builds the character panel's attribute list. Init binds the grid, its parent scroll view and the
 * description label. UpdatePanel reads the current character card and appends one DetailComponent
 * per attribute in a fixed display order. Close clears both the grid and the tracked list. Because
 * UpdatePanel only appends, Close must run between two UpdatePanel calls or every row appears
 * twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerDetailPanel
{
	private CPanel m_panel;

	private BaseMediator m_parentMediator;

	private CDynamicComponent m_detailComponent;

	private UIScrollView m_attrScrollView;

	/// <summary>
	/// Tracks every row created so Close can drop them; the grid holds the same rows.
	/// </summary>
	private List<DetailComponent> m_detailList = new List<DetailComponent>();

	private CLabel lab_describe;

	public void Init(BaseMediator parentMediator, CPanel panel)
	{
		this.m_parentMediator = parentMediator;
		this.m_panel = panel;
		this.m_detailComponent = (panel.GetElementBase("(DynamicComponent)detailgrid", true) as CDynamicComponent);
		// The scroll view is taken from the grid's parent so that each row can be handed it.
		this.m_attrScrollView = this.m_detailComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
		this.lab_describe = (panel.GetElementBase("(Label)describe", true) as CLabel);
	}

	/// <summary>
	/// Reapplies the localized text of the detail tips label by its text ID.
	/// </summary>
	public void ResetLabelLanguage()
	{
		Common.SetStaticLabel(this.m_panel, "(Label)detailtips", 1000016);
	}

	public void UpdatePanel()
	{
		int playerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
		PlayerContent staticInfo = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
		if (staticInfo != null)
		{
			// The leading spaces indent the description's first line; with no static player entry
			// the label keeps its previous text.
			this.lab_describe.Text = "        " + Common.GetText(staticInfo.Describe);
		}
		// The card comes from the battle Avatar in the Battle state and from AvatarDataManager in
		// the Home state; in any other state it stays default(stCharacterCard).
		stCharacterCard stCharacterCard = default(stCharacterCard);
		if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
		{
			Avatar inst = SingletonObject<Avatar>.GetInst();
			stCharacterCard = inst.CharacterCard;
		}
		else if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
		{
			stCharacterCard = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
		}
		this.AddAttr(EnumAttr.ATTR_STRENGTH, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_AGILITY, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_INTELLIGENCE, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_MAXHP, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_MAXMP, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_ATTACK, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_DEFENSE, stCharacterCard);
		// Attributes with a cap pass the matching max attribute as the second value; the others
		// pass 0 for it.
		this.AddAttr(EnumAttr.ATTR_CRITRATE, EnumAttr.ATTR_MAX_BINGO, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_CRITHURT, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_DODGERATE, EnumAttr.ATTR_MAX_DODGE, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_SPEED, EnumAttr.ATTR_MAX_MOVE_SPEED, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_ATTACKSPEED, EnumAttr.ATTR_MAX_ATTACK_SPEED, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_HPRECOVER_VALUE, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_MPRECOVER_VALUE, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_HURTREDUCE, EnumAttr.ATTR_MAX_DAMAGE_REDUCE, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_HURTADD, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_DAMAGERETURN, EnumAttr.ATTR_MAX_DAMAGE_BACK, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_SUCKBLOOD, EnumAttr.ATTR_MAX_SUCK_BLOOD, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_CD_REDUCE, EnumAttr.ATTR_MAX_CD_REDUCE, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_LUCK, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_GETEXP, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_GETGOLD, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_EXTRA_LEVEL, EnumAttr.ATTR_MAX_EXTRA_LEVEL, stCharacterCard);
		this.AddAttr(EnumAttr.ATTR_EXTRA_SKILL_LEVEL, EnumAttr.ATTR_MAX_EXTRA_SKILL_LEVEL, stCharacterCard);
		// The three book-use rows show the count used against the shared ATTR_MAX_BOOK_NUM read
		// from the card.
		double attr = stCharacterCard.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM);
		this.AddAttr(EnumAttr.ATTR_STRENGTH_USE_NUM, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.StrengthBookNum, attr);
		this.AddAttr(EnumAttr.ATTR_AGILITY_USE_NUM, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AgilityBookNum, attr);
		this.AddAttr(EnumAttr.ATTR_INTELLIGENCE_USE_NUM, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.IntelligenceBookNum, attr);
		// Extra attributes appear only when positive, each with a fixed max passed to the row,
		// e.g. a strength value of 200 shown against 10000.
		int extraAttr = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE);
		if (extraAttr > 0)
		{
			this.AddAttr(EnumAttr.ATTR_CHICKEN_STRENGTH, extraAttr, 10000.0);
		}
		int extraAttr2 = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_AGILITY_VALUE);
		if (extraAttr2 > 0)
		{
			this.AddAttr(EnumAttr.ATTR_CHICKEN_AGILITY, extraAttr2, 10000.0);
		}
		int extraAttr3 = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE);
		if (extraAttr3 > 0)
		{
			this.AddAttr(EnumAttr.ATTR_CHICKEN_INTELLIGENCE, extraAttr3, 10000.0);
		}
		int extraAttr4 = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE);
		if (extraAttr4 > 0)
		{
			this.AddAttr(EnumAttr.ATTR_DROGRAN_BLOOD, extraAttr4, 100000.0);
		}
		int extraAttr5 = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE);
		if (extraAttr5 > 0)
		{
			this.AddAttr(EnumAttr.ATTR_LUCKY_FRUIT, extraAttr5, 5000.0);
		}
		// Asks the grid to lay out all the rows just added.
		this.m_detailComponent.RepositionNow(true);
	}

	/// <summary>
	/// Each overload builds one row under the grid at scale 1 and records it; this form passes 0 as
	/// the max value.
	/// </summary>
	private void AddAttr(EnumAttr attrType, stCharacterCard avatarCard)
	{
		DetailComponent item = new DetailComponent(this.m_attrScrollView, this.m_detailComponent, attrType, avatarCard.GetAttr(attrType), 0.0);
		item.SetScale(1f);
		this.m_detailList.Add(item);
	}

	private void AddAttr(EnumAttr attrType, EnumAttr maxType, stCharacterCard avatarCard)
	{
		DetailComponent item = new DetailComponent(this.m_attrScrollView, this.m_detailComponent, attrType, avatarCard.GetAttr(attrType), avatarCard.GetAttr(maxType));
		item.SetScale(1f);
		this.m_detailList.Add(item);
	}

	private void AddAttr(EnumAttr attrType, double value)
	{
		DetailComponent item = new DetailComponent(this.m_attrScrollView, this.m_detailComponent, attrType, value, 0.0);
		item.SetScale(1f);
		this.m_detailList.Add(item);
	}

	/// <summary>
	/// Public, so callers can add a row with an explicit value and max.
	/// </summary>
	public void AddAttr(EnumAttr attrType, double value, double maxValue)
	{
		DetailComponent item = new DetailComponent(this.m_attrScrollView, this.m_detailComponent, attrType, value, maxValue);
		item.SetScale(1f);
		this.m_detailList.Add(item);
	}

	public void Close()
	{
		// The null check lets Close run safely before Init.
		if (this.m_detailComponent != null)
		{
			this.m_detailComponent.ClearItem();
		}
		this.m_detailList.Clear();
	}
}
