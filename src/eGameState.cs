/*
 * States of the client's main loop (ClientMain.SetGameState, CLoadingManager.JumpTo).
 */
public enum eGameState
{
	None = 0,
	LOADING = 1,
	Login = 2,
	ChooseRole = 3,
	Home = 4,
	Battle = 5,
}
