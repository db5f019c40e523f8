/*
 * Pages of the pause screen.
 */
public enum ePauseGameState
{
	Main = 0,
	BattleSetting = 1,
	CDK = 2,
}
