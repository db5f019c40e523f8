/*
 * Action states of characters (state machines of battle NPCs and home avatars).
 */
public enum eActionState
{
	Idle = 0,
	Run = 1,
	Walk = 2,
	Attack = 3,
	Turning = 4,
	BeTauntState = 5,
	IdelInHome = 6,
	RunInHome = 7,
	Roll = 8,
	BeHit = 9,
	Dead = 10,
}
