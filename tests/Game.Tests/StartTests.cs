/*
 * The start chain: ClientMain's start loads the tables and reaches Login with the main menu up;
 * Begin opens hero select, Enter reaches Home with a new save, and a second start finds it. The
 * first start asks for the language and keeps the choice.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartReachesLoginWithMainMenuAfterLoadingTables()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToLogin();

            Assert.Equal(eGameState.Login, GameDriver.State);
            Assert.True(SingletonObject<MainMediator>.GetInst().IsOpen);
            Assert.True(GameDriver.Element("panel_ui_loading", "(Button)begin").activeSelf);
            Assert.NotNull(HolderManager.m_PlayerHolder.GetStaticInfo(10101));
        });
    }

    [Fact]
    public void BeginAndEnterReachHomeWithANewSaveThatASecondStartFinds()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            GameDriver.LoginToHeroSelect();
            Assert.Equal(eGameState.ChooseRole, GameDriver.State);

            GameDriver.Tap("panel_ui_selectrole", "(Button)ok");
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Home);
            GameDriver.Step(5);

            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            Assert.Equal(10101, SingletonObject<AvatarDataManager>.GetInst().ForverData.LastChooseHero);
            Assert.Equal(10000, SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            Assert.Equal(10101, SingletonObject<AvatarDataManager>.GetInst().ForverData.LastChooseHero);
            Assert.Equal(10000, SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);
        });
    }

    [Fact]
    public void TheFirstStartAsksForTheLanguageAndLaterStartsKeepTheChoice()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.Start();
            GameDriver.StepUntil(() => SingletonObject<ChangeLanguageMediator>.GetInst().IsOpen);
            Assert.Equal(eGameState.LOADING, GameDriver.State);

            GameDriver.ChooseLanguage("(Button)chinese");
            GameDriver.Step(5);
            Assert.Equal("开始", GameDriver.ButtonText("panel_ui_loading", "(Button)begin"));
        });
        GameDriver.Fresh(() =>
        {
            // Asked again, the driver would choose English.
            GameDriver.StartToLogin();
            Assert.Equal(eLanguageType.SimpleChinese, SingletonObject<CGameConfig>.GetInst().LanguageType);
            Assert.Equal("开始", GameDriver.ButtonText("panel_ui_loading", "(Button)begin"));
        });
    }
}
