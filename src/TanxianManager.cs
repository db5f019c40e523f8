/// <summary>
/// Creates, spends and names Tanxian entries stored on the player's AvatarData, each keyed by an ID
/// from the Tanxian static table. AddTanxianData adds an entry with its allowed attempt count.
/// EnterBattle spends one attempt, loads the linked challenge map, and records the entry in
/// m_currTanxianData.
/// </summary>
public class TanxianManager : SingletonObject<TanxianManager>
{
	public TanxianData m_currTanxianData;

	public TanxianManager()
	{
	}

	/// <summary>
	/// Does nothing if the ID has no static row or the player already holds an entry for it. The
	/// attempt count is the row's Num plus the ChallengeNum Fuwen bonus, so Num 3 with a bonus of 1
	/// gives 4.
	/// </summary>
	public void AddTanxianData(int tanxianID)
	{
		TanxianContent staticInfo = HolderManager.m_TanxianHolder.GetStaticInfo(tanxianID);
		if (staticInfo == null)
		{
			return;
		}
		AvatarData myAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
		if (myAvatarData.GetTanxianData(tanxianID) != null)
		{
			return;
		}
		int num = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.ChallengeNum);
		TanxianData tanxianData = new TanxianData(AvatarDataManager.GetGameDataString(myAvatarData.gameDataStr, eGameDataType.Tanxian));
		tanxianData.TanxianID = tanxianID;
		tanxianData.Times = staticInfo.Num + num;
		myAvatarData.AddTanxianItem(tanxianData, true);
	}

	/// <summary>
	/// Acts only on the first stored entry with the same ID; if none matches, only
	/// m_currTanxianData changes.
	/// </summary>
	public void EnterBattle(TanxianData tanxianData)
	{
		this.m_currTanxianData = tanxianData;
		int tanxianID = tanxianData.TanxianID;
		AvatarData myAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
		for (int i = 0; i < myAvatarData.TanxianData.Count; i++)
		{
			if (myAvatarData.TanxianData[i].TanxianID == tanxianID)
			{
				myAvatarData.TanxianData[i].Times--;
				// An entry that reaches zero attempts is removed from the list, and the break
				// below then ends the loop, so the removal does not disturb the iteration.
				if (myAvatarData.TanxianData[i].Times <= 0)
				{
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveTanxianItem(myAvatarData.TanxianData[i]);
				}
				TanxianContent staticInfo = HolderManager.m_TanxianHolder.GetStaticInfo(tanxianID);
				if (staticInfo != null)
				{
					// CurrChallengeID is set even if the challenge row is missing; the battle
					// scene loads only when both the Tanxian row and its challenge row exist.
					SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID = staticInfo.ChallengeID;
					ChallengeContent staticInfo2 = HolderManager.m_ChallengeHolder.GetStaticInfo(staticInfo.ChallengeID);
					if (staticInfo2 != null)
					{
						SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Home, eGameState.Battle, delegate()
						{
							SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)staticInfo2.MapID, true);
						}, true, "0");
					}
				}
				break;
			}
		}
	}

	public string GetTanxianName(int tanxianID)
	{
		TanxianContent staticInfo = HolderManager.m_TanxianHolder.GetStaticInfo(tanxianID);
		if (staticInfo == null)
		{
			return string.Empty;
		}
		// The name is wrapped as [colour]text[-], with the colour taken from the row's Star
		// quality; an unknown ID gives an empty string.
		UnityEngine.Color qualityColor = Common.GetQualityColor(staticInfo.Star);
		string str = "[" + Common.GetColorString(qualityColor) + "]";
		return str + Common.GetText(staticInfo.Name) + "[-]";
	}
}
