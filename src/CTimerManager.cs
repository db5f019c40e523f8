/*
 * Keeps one countdown per timed game feature (shop, secret shop, mercenary shop, sponsor shop,
 * tarot, lottery, tower, Forver, advertising), plus a save timer, and acts when each one runs out.
 * Other managers start a countdown through the Set methods and read it back as whole units through
 * the Get methods. Update must be called repeatedly. Whenever the save timer fires, it copies the
 * remaining times into AvatarData and ForverData. It then checks each feature timer and, when one
 * expires, rebuilds that feature's data and refreshes its mediator if the mediator is open.
 */
using System;

public class CTimerManager : SingletonObject<CTimerManager>
{
	/// <summary>
	/// Every timer is created here and no member of this class reassigns one, so the null checks in
	/// the getters always find a Timer.
	/// </summary>
	private Timer m_pShopTimer = new Timer();

	private Timer m_pSecretShopTimer = new Timer();

	private Timer m_pMercenaryShopTimer = new Timer();

	private Timer m_sponsorTimer = new Timer();

	private Timer m_pTarotTimer = new Timer();

	private Timer m_pLotteryTimer = new Timer();

	private Timer m_pTowerTimer = new Timer();

	private Timer m_pForverTimer = new Timer();

	private Timer m_pAdTimer = new Timer();

	private Timer m_pSaveTimer = new Timer();

	public CTimerManager()
	{
		// Only the save timer is started at construction, with a length of 10; it sets how often
		// Update copies the remaining times into the player data.
		this.m_pSaveTimer.SetTimer(10f);
	}

	/// <summary>
	/// The float remaining time is truncated toward zero, so 12.9 left reads as 12.
	/// </summary>
	public int GetShopLeftTime()
	{
		if (this.m_pShopTimer != null)
		{
			return (int)this.m_pShopTimer.GetLeftTime();
		}
		return 0;
	}

	public int GetSecretShopLeftTime()
	{
		if (this.m_pShopTimer != null)
		{
			return (int)this.m_pSecretShopTimer.GetLeftTime();
		}
		return 0;
	}

	public int GetLeftMercenaryLeftTime()
	{
		if (this.m_pMercenaryShopTimer != null)
		{
			return (int)this.m_pMercenaryShopTimer.GetLeftTime();
		}
		return 0;
	}

	public int GetTarotLeftTime()
	{
		if (this.m_pTarotTimer != null)
		{
			return (int)this.m_pTarotTimer.GetLeftTime();
		}
		return 0;
	}

	public int GetLotteryLeftTime()
	{
		if (this.m_pLotteryTimer != null)
		{
			return (int)this.m_pLotteryTimer.GetLeftTime();
		}
		return 0;
	}

	public int GetTowerLeftTime()
	{
		if (this.m_pTowerTimer != null)
		{
			return (int)this.m_pTowerTimer.GetLeftTime();
		}
		return 0;
	}

	public int GetForverLeftTime()
	{
		if (this.m_pForverTimer != null)
		{
			return (int)this.m_pForverTimer.GetLeftTime();
		}
		return 0;
	}

	public int GetSponsorTime()
	{
		if (this.m_sponsorTimer != null)
		{
			return (int)this.m_sponsorTimer.GetLeftTime();
		}
		return 0;
	}

	public int GetAdTime()
	{
		if (this.m_pAdTimer != null)
		{
			return (int)this.m_pAdTimer.GetLeftTime();
		}
		return 0;
	}

	/// <summary>
	/// Each setter only restarts its named timer with the given length; the saved copy of that time
	/// changes at the next save-timer expiry in Update.
	/// </summary>
	public void SetShopLeftTime(float time)
	{
		this.m_pShopTimer.SetTimer(time);
	}

	public void SerSecretShopLeftTime(float time)
	{
		this.m_pSecretShopTimer.SetTimer(time);
	}

	public void SerSponsorShopLeftTime(float time)
	{
		this.m_sponsorTimer.SetTimer(time);
	}

	public void SetMercenaryShopLeftTime(float time)
	{
		this.m_pMercenaryShopTimer.SetTimer(time);
	}

	public void SetTarotLeftTime(float time)
	{
		this.m_pTarotTimer.SetTimer(time);
	}

	public void SetLotteryTime(float time)
	{
		this.m_pLotteryTimer.SetTimer(time);
	}

	public void SetTowerTime(float time)
	{
		this.m_pTowerTimer.SetTimer(time);
	}

	public void SetForverTime(float time)
	{
		this.m_pForverTimer.SetTimer(time);
	}

	public void SetAdTime(float time)
	{
		this.m_pAdTimer.SetTimer(time);
	}

	public void Update()
	{
		if (this.m_pSaveTimer.IsExpired(true))
		{
			AvatarData myAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
			if (myAvatarData != null)
			{
				// The shop refresh time is copied whether or not that timer has started; every
				// other value is copied only while its timer is started, so a timer that has not
				// started leaves the saved value unchanged.
				myAvatarData.LeftShopRefreshTime = (int)this.m_pShopTimer.GetLeftTime();
				if (this.m_pSecretShopTimer.IsStart())
				{
					myAvatarData.LeftSecretShopTime = (int)this.m_pSecretShopTimer.GetLeftTime();
				}
				if (this.m_pMercenaryShopTimer.IsStart())
				{
					myAvatarData.LeftMercenaryRefreshTime = (int)this.m_pMercenaryShopTimer.GetLeftTime();
				}
			}
			if (this.m_pTarotTimer.IsStart())
			{
				SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftTarotTime = (int)this.m_pTarotTimer.GetLeftTime();
			}
			if (this.m_pLotteryTimer.IsStart())
			{
				SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftLotteryTime = (int)this.m_pLotteryTimer.GetLeftTime();
			}
			if (this.m_pTowerTimer.IsStart())
			{
				SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftTowerTime = (int)this.m_pTowerTimer.GetLeftTime();
			}
			if (this.m_pForverTimer.IsStart())
			{
				SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftForverTime = (int)this.m_pForverTimer.GetLeftTime();
			}
			if (this.m_sponsorTimer.IsStart())
			{
				SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftSponsorShopTime = (int)this.m_sponsorTimer.GetLeftTime();
			}
			if (this.m_pAdTimer.IsStart())
			{
				SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftAdvertisingTime = (int)this.m_pAdTimer.GetLeftTime();
			}
		}
		// Shop, mercenary and sponsor are checked with IsExpired(true) and are not set again here.
		// The others pass false: tower and Forver call their setters again below, the secret shop
		// timer is released, and tarot is restarted inside TarotManager.CreateTarot.
		if (this.m_pShopTimer.IsExpired(true))
		{
			SingletonObject<ItemManager>.GetInst().RefreshShop(true);
			if (SingletonObject<ShopMediator>.GetInst().IsOpen)
			{
				SingletonObject<ShopMediator>.GetInst().InitData();
			}
		}
		// Secret shop expiry also needs the timer to be started. It zeroes the saved time,
		// rebuilds the home NPCs when the game is in the Home state, and backs out of the open
		// secret shop screen. Only after all of that is the timer released.
		if (this.m_pSecretShopTimer.IsExpired(false) && this.m_pSecretShopTimer.IsStart())
		{
			AvatarData myAvatarData2 = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
			if (myAvatarData2 != null)
			{
				myAvatarData2.LeftSecretShopTime = 0;
			}
			if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
			{
				SingletonObject<CHomeNpc>.GetInst().ReleaseHomeNpc(eObjectDestroyType.Memory);
				SingletonObject<CHomeNpc>.GetInst().CreateHomeNpc();
				SingletonObject<CHomeNpc>.GetInst().InitNpcName();
			}
			if (SingletonObject<SecretShopMediator>.GetInst().IsOpen)
			{
				SingletonObject<SecretShopMediator>.GetInst().OnClickBack(null);
			}
			this.m_pSecretShopTimer.Release();
		}
		if (this.m_pMercenaryShopTimer.IsExpired(true))
		{
			SingletonObject<MercenaryManager>.GetInst().RefreshMercenary(true);
			if (SingletonObject<MercenaryShopMediator>.GetInst().IsOpen)
			{
				SingletonObject<MercenaryShopMediator>.GetInst().InitData();
			}
		}
		if (this.m_pTarotTimer.IsExpired(false))
		{
			SingletonObject<TarotManager>.GetInst().CreateTarot(true);
			if (SingletonObject<TarotMediator>.GetInst().IsOpen)
			{
				SingletonObject<TarotMediator>.GetInst().Init();
			}
		}
		if (this.m_pLotteryTimer.IsExpired(false))
		{
			SingletonObject<LotteryManager>.GetInst().ClearLottery();
			SingletonObject<LotteryManager>.GetInst().InitLotteryEveryday();
			if (SingletonObject<LotteryMediator>.GetInst().IsOpen)
			{
				SingletonObject<LotteryMediator>.GetInst().InitAwardList();
			}
		}
		// Tower expiry restores 3 attempts, clears the purchase count and restarts the countdown
		// at 14400.
		if (this.m_pTowerTimer.IsExpired(false))
		{
			SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum = 3;
			SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerBuyNum = 0;
			this.SetTowerTime(14400f);
		}
		if (this.m_pForverTimer.IsExpired(false))
		{
			// ResetForver drops by one per expiry and stops at zero; the countdown restarts at
			// 21600 either way.
			int resetForver = SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver;
			if (resetForver > 0)
			{
				SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver--;
			}
			this.SetForverTime(21600f);
		}
		if (this.m_sponsorTimer.IsExpired(true))
		{
			SingletonObject<ItemManager>.GetInst().RefreshSponsorShop(true);
			if (SingletonObject<SponsorShopMediator>.GetInst().IsOpen)
			{
				SingletonObject<SponsorShopMediator>.GetInst().InitData();
			}
		}
		if (this.m_pAdTimer.IsExpired(false))
		{
			SingletonObject<HomeMainMediator>.GetInst().ResetAdvertising();
		}
	}
}
