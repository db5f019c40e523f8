/*
 * A day's reward that is a hero. It shows a rotatable 3D model of the hero with its name and
 * HeroPosition text, and clicking the model signs in. Init loads the model through CreateAvatar,
 * using entry 0 of the reward list as the player ID, and AvatarLoadComplete places the model and
 * attaches a spin handler. Signing unlocks the hero if it is still locked, shows a green notice
 * and saves the signed flag. Close must be called to release the loaded model.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 英雄签到
 * */
public class HeroSignComponent : BaseSign
{
    private CUITexture tex_icon = null;
    private CLabel lab_name = null;
    private CLabel lab_describe = null;
    /// <summary>
    /// Owned by this component: replaced in CreateAvatar and released and nulled in Close.
    /// </summary>
    AvatarLoading avatarLoad;

    public HeroSignComponent(CPanel panel, eSignInState state, byte byDay, List<int> itemList)
        : base(panel, state, byDay, itemList)
    {
        tex_icon = panel.GetElementBase("(Texture)icon", true) as CUITexture;
        tex_icon.SetClickDelegate(OnClickSign);
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_describe = panel.GetElementBase("(Label)describe", true) as CLabel;
        Init();
    }

    protected override void Init()
    {
        base.Init();
        CreateAvatar(m_itemList[0]);
        UpdateState();
    }

    private void OnClickSign(CUITexture texture)
    {
        switch (m_state)
        {
            case eSignInState.CanSign:
                {
                    if (m_itemList.Count >= 2)
                    {
                        // A hero that is already unlocked is not added again, but the day is still
                        // marked signed and the notice is still shown.
                        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.IsHeroLocked(m_itemList[0]))
                        {
                            // The unlock record is built from the saved UnlockHero game-data
                            // string and then set to level 1 for this hero before it is added.
                            UnLockheroData unlockData = new UnLockheroData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
                            unlockData.HeroLevel = 1;
                            unlockData.PlayerID = m_itemList[0];
                            unlockData.IsNewPlayer = 1;
                            SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockData, true);
                        }
                        PlayerContent player = HolderManager.m_PlayerHolder.GetStaticInfo(m_itemList[0]);
                        if (null != player)
                        {
                            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(9000060, Common.GetText(player.NpcName)), Color.green);
                        }
                        SingletonObject<AvatarDataManager>.GetInst().ForverData.HasSignIn = 1;
                        m_state = eSignInState.Signed;
                    }
                }
                break;
        }
        
        UpdateState();
    }

    public void CreateAvatar(int uiPlayerID)
    {
        // Releases any earlier model so that repeated calls don't leave it loaded.
        if (avatarLoad != null)
        {
            avatarLoad.Release();
        }
        avatarLoad = new AvatarLoading(true, false);
        avatarLoad.Init();
        // Set before CreatPartner so the callback is in place however soon loading finishes.
        avatarLoad.loadComplete = AvatarLoadComplete;
        avatarLoad.CameraTrans.localPosition = Vector3.zero;
        avatarLoad.CreatPartner(uiPlayerID);
        avatarLoad.SetUITexture = tex_icon;
        avatarLoad.Depth = 25;
        PlayerContent player = HolderManager.m_PlayerHolder.GetStaticInfo(uiPlayerID);
        if (null != player)
        {
            lab_name.Text = Common.GetText(player.NpcName);
            lab_describe.Text = Common.GetText(player.HeroPosition);
        }
    }

    private void AvatarLoadComplete()
    {
        // The callback may arrive after Close has cleared avatarLoad, or with no model; in either
        // case it does nothing.
        if (avatarLoad == null || avatarLoad.avatarObj == null)
        {
            return;
        }

        // An existing MuoseSpin is reused and re-enabled; a new one gets speed 10 and the loader's
        // camera.
        MuoseSpin mouseSpin = avatarLoad.avatarObj.GetComponent<MuoseSpin>();
        if (mouseSpin == null)
        {
            mouseSpin = avatarLoad.avatarObj.AddComponent<MuoseSpin>();
            mouseSpin.speed = 10.0f;
            mouseSpin.mCamera = avatarLoad.GetCamera;
        }
        else
        {
            mouseSpin.enabled = true;
        }

        // The model is drawn at twice its size, at a fixed spot, and turned 180 degrees about the
        // Y axis.
        avatarLoad.avatarObj.transform.localScale = Vector3.one * 2.0f;
        avatarLoad.avatarObj.transform.localPosition = new Vector3(0.93f, -3.53f, 9.0f);
        avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 180f, 0.0f));

        CharacterController controller = avatarLoad.avatarObj.GetComponent<CharacterController>();
        if (controller != null)
        {
            controller.enabled = true;
        }

        if (mouseSpin != null)
        {
            mouseSpin.enabled = true;
        }
    }

    /// <summary>
    /// Releasing here frees the model; a load callback that comes later sees the null and returns.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (avatarLoad != null)
        {
            avatarLoad.Release();
            avatarLoad = null;
        }
    }
}
