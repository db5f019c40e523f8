/*
 * Deals the player's tarot cards and works out attribute bonuses from them. CreateTarot clears
 * ForverData's tarot list, draws three cards at random from the Tarot static table, and turns each
 * card effect into a TarotData record. It then restarts the tarot countdown in CTimerManager,
 * whose expiry calls CreateTarot again. IsAnyOpen and GetTarotAttr only use records whose IsOpen
 * is 1.
 */
using System;
using System.Collections.Generic;

public class TarotManager : SingletonObject<TarotManager>
{
	/// <summary>
	/// Cards drawn in the current CreateTarot call; cleared at the start of each call.
	/// </summary>
	private List<TarotContent> m_randomList = new List<TarotContent>();

	public TarotManager()
	{
	}

	public bool IsAnyOpen()
	{
		ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
		List<TarotData> tarotData = forverData.TarotData;
		foreach (TarotData current in tarotData)
		{
			if (current.IsOpen == 1)
			{
				return true;
			}
		}
		return false;
	}

	public bool CreateTarot(bool auto = false)
	{
		ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
		forverData.ClearTarotData();
		Dictionary<int, TarotContent> dict = HolderManager.m_TarotHolder.GetDict();
		this.m_randomList.Clear();
		// Draws until three cards are kept. A draw is rejected if it repeats a kept card's Key, or
		// shares a CardGroup below 100 with a kept card; groups of 100 or more may repeat. The
		// table must offer three such compatible cards, or the loop does not end.
		while (true)
		{
			// The dictionary has no index access, so the loop below walks it up to the
			// randomIndex-th entry.
			int randomIndex = UnityEngine.Random.Range(0, dict.Count);
			int dictIndex = 0;
			bool isDuplicate = false;
			foreach (KeyValuePair<int, TarotContent> current in dict)
			{
				if (randomIndex == dictIndex)
				{
					foreach (TarotContent current2 in this.m_randomList)
					{
						if (current.Value.CardGroup == current2.CardGroup && current.Value.CardGroup < 100)
						{
							isDuplicate = true;
							break;
						}
						if (current.Value.Key == current2.Key)
						{
							isDuplicate = true;
							break;
						}
					}
					if (!isDuplicate)
					{
						this.m_randomList.Add(current.Value);
					}
					break;
				}
				dictIndex++;
			}
			if (this.m_randomList.Count >= 3)
			{
				break;
			}
		}
		foreach (TarotContent current3 in this.m_randomList)
		{
			// Each effect of a card gives one record, so a card with two effects yields two
			// records with the same TarotID.
			for (int i = 0; i < current3.EffectType.Count; i++)
			{
				TarotData tarotData = new TarotData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.Tarot));
				tarotData.TarotID = current3.Key;
				int effectType = current3.EffectType[i];
				tarotData.Multiple = 1;
				if (effectType != 29)
				{
					tarotData.TarotKey = current3.EffectArgs[i].list[0];
					tarotData.TarotValue = current3.EffectArgs[i].list[1];
					tarotData.TarotType = effectType;
				}
				else
				{
					// Effect type 29 picks one random EffectArgs row. Its first value is the real
					// type, its second the key, and its third bounds a random value whose upper
					// end is exclusive: 5 gives 0 to 4, and -5 gives -5 to -1.
					int index = UnityEngine.Random.Range(0, current3.EffectArgs.Count);
					tarotData.TarotType = current3.EffectArgs[index].list[0];
					tarotData.TarotKey = current3.EffectArgs[index].list[1];
					if (current3.EffectArgs[index].list[2] > 0)
					{
						tarotData.TarotValue = UnityEngine.Random.Range(0, current3.EffectArgs[index].list[2]);
					}
					else
					{
						tarotData.TarotValue = UnityEngine.Random.Range(current3.EffectArgs[index].list[2], 0);
					}
				}
				forverData.AddTarotData(tarotData, true);
			}
		}
		SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
		SingletonObject<CTimerManager>.GetInst().SetTarotLeftTime(28800f);
		return true;
	}

	/// <summary>
	/// Returns only the bonus, summed over open records of the requested type. With bValue true,
	/// key 1 adds value×Multiple/100 and key 3 adds value×Multiple. With bValue false, only key 2
	/// counts and adds that percentage of baseAttr: base 200, value 10 and Multiple 1 give 20.
	/// Other keys add nothing.
	/// </summary>
	public double GetTarotAttr(double baseAttr, eTarotEffectType type, bool bValue = true)
	{
		ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
		List<TarotData> tarotData = forverData.TarotData;
		double bonus = 0.0;
		foreach (TarotData current in tarotData)
		{
			if (current.TarotType == (int)type && current.IsOpen == 1)
			{
				int tarotKey = current.TarotKey;
				if (bValue)
				{
					if (tarotKey == 1)
					{
						bonus += (double)(current.TarotValue * (float)current.Multiple / 100f);
					}
					else if (tarotKey == 3)
					{
						bonus += (double)(current.TarotValue * (float)current.Multiple);
					}
				}
				else if (tarotKey == 2)
				{
					bonus += baseAttr * current.TarotValue * current.Multiple / 100.0;
				}
			}
		}
		return bonus;
	}
}
