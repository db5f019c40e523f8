/*
 * The start chain: ClientMain's start loads the tables and reaches Login with the main menu up.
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
}
