/*
 * Battle kinds (ChallengeContent.BattleType): 1 protect (the guard modes 1001-1003), 2 tower,
 * 3 endless (Forver), as ChallengeComponent and MissionComponent read them; 4 a plain challenge
 * (exploration); 5 Destiny grants random equipment.
 */
public enum eBattleType
{
	None = 0,
	Protect = 1,
	Tower = 2,
	Forver = 3,
	Challenge = 4,
	Destiny = 5,
	PhypleMap = 6,
}
