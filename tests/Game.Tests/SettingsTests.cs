/*
 * The settings screen (pause): music and sound, battle options (in a battle too), the display
 * language and leaving (home to login, battle to home).
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void MusicAndSoundSwitchOffAndStayOffAfterARestart()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            // On a new save, SoundRoot's AudioSource plays clip 1001 at Home, unmuted.
            AudioSource music = GameObject.Find("SoundRoot").GetComponent<AudioSource>();
            Assert.Equal("1001", music.clip.name);
            Assert.False(music.mute);
            GameDriver.Tap("panel_ui_home", "(Button)pause", 10);
            Assert.Equal("Music: On", GameDriver.Label("panel_ui_pause", "(Label)music"));

            // The two tabs switch music off and then sound off. Both labels read Off, and the
            // playing clip is muted, not changed.
            GameDriver.Tap("panel_ui_pause", "(TabButton)01music");
            GameDriver.Tap("panel_ui_pause", "(TabButton)02musicXX");
            Assert.Equal("Music: Off", GameDriver.Label("panel_ui_pause", "(Label)music"));
            Assert.Equal("Sound: Off", GameDriver.Label("panel_ui_pause", "(Label)sound"));
            Assert.True(music.mute);
            // With sound off, CreateUISound returns null, so no UI sound is made.
            Assert.Null(SingletonObject<CMusicManager>.GetInst().CreateUISound(1));
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            GameDriver.Tap("panel_ui_home", "(Button)pause", 10);
            // Both settings come back off after the restart, and the music clip is loaded again
            // but muted.
            Assert.Equal("Music: Off", GameDriver.Label("panel_ui_pause", "(Label)music"));
            Assert.Equal("Sound: Off", GameDriver.Label("panel_ui_pause", "(Label)sound"));
            AudioSource music = GameObject.Find("SoundRoot").GetComponent<AudioSource>();
            Assert.Equal("1001", music.clip.name);
            Assert.True(music.mute);

            // One tap turns sound back on and UI sounds are created again, while music stays off.
            GameDriver.Tap("panel_ui_pause", "(TabButton)02musicXX");
            Assert.Equal("Sound: On", GameDriver.Label("panel_ui_pause", "(Label)sound"));
            Assert.NotNull(SingletonObject<CMusicManager>.GetInst().CreateUISound(1));
        });
    }

    [Fact]
    public void BattleOptionsAreKeptAndAutoSplitWaitsForItsLevel()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            GameDriver.Tap("panel_ui_home", "(Button)pause", 10);
            GameDriver.Tap("panel_ui_pause", "(Button)battlesetting");
            // The autosplit toggle is hidden before the level-up below.
            Assert.False(GameDriver.Element("panel_ui_pause", "(Toggle)autosplit").activeSelf);

            // Green is tapped twice, so it ends unset, leaving purple and red, which
            // AutoSellQuality records as 8 | 64 = 72. Autoskill sets AutoSkill to 1 and
            // showflyword clears ShowFlyWord.
            GameDriver.Tap("panel_ui_pause", "(Toggle)autoskill");
            GameDriver.Tap("panel_ui_pause", "(Toggle)showflyword");
            GameDriver.Tap("panel_ui_pause", "(Toggle)autocontinue");
            GameDriver.Tap("panel_ui_pause", "(Toggle)autosell");
            GameDriver.Tap("panel_ui_pause", "(Toggle)green");
            GameDriver.Tap("panel_ui_pause", "(Toggle)purple");
            GameDriver.Tap("panel_ui_pause", "(Toggle)red");
            GameDriver.Tap("panel_ui_pause", "(Toggle)green");
            Assert.Equal(1, SingletonObject<AvatarDataManager>.GetInst().ForverData.AutoSkill);
            Assert.False(SingletonObject<CGameConfig>.GetInst().ShowFlyWord);
            Assert.Equal(1, SingletonObject<CGameConfig>.GetInst().AutoSell);
            Assert.Equal(8 | 64, SingletonObject<CGameConfig>.GetInst().AutoSellQuality);

            // Features open when the hub comes back after the level is reached.
            SingletonObject<AvatarDataManager>.GetInst().LevelUp(20);
            // The pause screen is closed, and the mission screen is opened and left so that Home
            // comes back. StepUntil then waits up to 900 steps for the feature-open notice to
            // close.
            GameDriver.Tap("panel_ui_pause", "(Button)back");
            GameDriver.Tap("panel_ui_pause", "(Button)screenClick");
            GameDriver.Tap("panel_ui_home", "(Button)mission", 30);
            GameDriver.Tap("panel_ui_mission", "(Button)back", 30);
            GameDriver.StepUntil(() => !SingletonObject<SystemOpenMediator>.GetInst().IsOpen, 900);
            GameDriver.Tap("panel_ui_home", "(Button)pause", 10);
            GameDriver.Tap("panel_ui_pause", "(Button)battlesetting");
            // At level 20 the autosplit toggle is shown.
            Assert.True(GameDriver.Element("panel_ui_pause", "(Toggle)autosplit").activeSelf);
            // Turning autosplit on sets AutoSell to 2 and clears the autosell toggle, so here
            // turning one on turns the other off.
            GameDriver.Tap("panel_ui_pause", "(Toggle)autosplit");
            Assert.Equal(2, SingletonObject<CGameConfig>.GetInst().AutoSell);
            Assert.False(Toggle("(Toggle)autosell").value);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            GameDriver.Tap("panel_ui_home", "(Button)pause", 10);
            GameDriver.Tap("panel_ui_pause", "(Button)battlesetting");
            // After the restart every option comes back as it was left, with green still off.
            Assert.True(Toggle("(Toggle)autoskill").value);
            Assert.False(Toggle("(Toggle)showflyword").value);
            Assert.True(Toggle("(Toggle)autocontinue").value);
            Assert.True(Toggle("(Toggle)autosplit").value);
            Assert.False(Toggle("(Toggle)green").value);
            Assert.True(Toggle("(Toggle)purple").value);
            Assert.True(Toggle("(Toggle)red").value);
        });
    }

    [Fact]
    public void AChangedLanguageAsksFirstAndTheScreensShowTheChineseOfTheirRows()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToLogin();
            // The loading screen starts in English.
            Assert.Equal("Begin", GameDriver.ButtonText("panel_ui_loading", "(Button)begin"));

            SingletonObject<ChangeLanguageMediator>.GetInst().Open();
            GameDriver.Tap("panel_ui_changelanguage", "(Button)chinese", 15);
            Assert.Equal("Change the language?", GameDriver.Label("panel_ui_messagebox", "(Label)msg_text"));
            // Cancel keeps LanguageType at English.
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_cancel", 5);
            Assert.Equal(eLanguageType.English, SingletonObject<CGameConfig>.GetInst().LanguageType);

            GameDriver.Tap("panel_ui_changelanguage", "(Button)chinese", 15);
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_ok", 5);
            // OK reloads into the login state with Chinese text, and the pause screen opened from
            // login shows its rows in Chinese too.
            Assert.Equal(eGameState.Login, GameDriver.State);
            Assert.Equal("开始", GameDriver.ButtonText("panel_ui_loading", "(Button)begin"));
            GameDriver.Tap("panel_ui_loading", "(Button)set", 10);
            Assert.Equal("禁止召唤", GameDriver.Label("panel_ui_pause", "(Label)alllowsummon"));
            Assert.Equal("自动出售", GameDriver.Label("panel_ui_pause", "(Label)autosell"));
        });
    }

    [Fact]
    public void LeavingHomeGoesBackToLoginAndEnteringAgainRebuildsHome()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GameDriver.Tap("panel_ui_home", "(Button)pause", 10);
            // At Home the exit button reads Back to Login; in a battle the same button reads Back
            // to Town.
            Assert.Equal("Back to Login", GameDriver.ButtonText("panel_ui_pause", "(Button)09exit"));
            GameDriver.Tap("panel_ui_pause", "(Button)09exit", 10);

            Assert.Equal(eGameState.Login, GameDriver.State);
            Assert.True(SingletonObject<MainMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            // Leaving Home unloads its scene objects, such as the one named 3001.
            Assert.Null(GameObject.Find("3001"));

            GameDriver.LoginToHome();
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            // Entering again rebuilds all 11 NPC names and the 3001 object.
            Assert.Equal(11, SingletonObject<CHomeNpc>.GetInst().NpcNameDic.Count);
            Assert.NotNull(GameObject.Find("3001"));
        });
    }

    [Fact]
    public void InABattleThePauseScreenChangesTheSummonOptionAndLeavesForHome()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // Walking to 3007 opens the challenge list within 600 steps, and the start button of
            // its first entry is clicked through SendMessage.
            SingletonObject<NpcUIManager>.GetInst().SetDestPosition(3007);
            GameDriver.StepUntil(() => SingletonObject<ChallengeMediator>.GetInst().IsOpen, 600);
            GameDriver.Step(2);
            GameDriver.Element("panel_ui_challenge", "(DynamicComponent)content").transform.GetChild(0).Find("(Button)start").gameObject.SendMessage("OnClick");
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Battle);
            GameDriver.Step(5);

            GameDriver.Tap("panel_ui_battle", "(Button)pause", 10);
            // Opening pause in a battle sets IsPauseMove on the avatar.
            Assert.True(SingletonObject<Avatar>.GetInst().IsPauseMove);

            // The forbid-summon box changes the option at once, and the tip says so.
            bool forbid = SingletonObject<CGameConfig>.GetInst().ForbidSummon;
            GameDriver.Tap("panel_ui_pause", "(Button)battlesetting");
            GameDriver.Tap("panel_ui_pause", "(Toggle)alllowsummon", 5);
            // Both the config and the running battle take the flipped value at once.
            Assert.Equal(!forbid, SingletonObject<CGameConfig>.GetInst().ForbidSummon);
            Assert.Equal(!forbid, SingletonObject<BattleScene>.GetInst().IsForbidSummon());
            Assert.Equal("The summon setting is changed and applies in this battle too", GameDriver.Label("panel_ui_messagebox", "(Label)msg_text"));
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_ok", 5);
            GameDriver.Tap("panel_ui_pause", "(Button)back");
            Assert.Equal("Back to Town", GameDriver.ButtonText("panel_ui_pause", "(Button)09exit"));
            GameDriver.Tap("panel_ui_pause", "(Button)09exit", 2);
            // Leaving the battle may take up to 600 steps to reach Home.
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Home, 600);
            GameDriver.Step(5);

            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<BattleInfoMediator>.GetInst().IsOpen);
            // BattleType is reset to None, and the player stands within 3.5 units of (8.5, 0,
            // -8.5) in town.
            Assert.Equal(eBattleType.None, SingletonObject<BattleScene>.GetInst().BattleType);
            Assert.True(Vector3.Distance(new Vector3(8.5f, 0f, -8.5f), SingletonObject<CPlayer>.GetInst().GetPosition()) <= 3.5f);
        });
    }

    private static UIToggle Toggle(string path)
    {
        // Finds a pause-screen toggle by its path and returns its UIToggle.
        return GameDriver.Element("panel_ui_pause", path).GetComponent<UIToggle>();
    }
}
