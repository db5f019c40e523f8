/*
 * Battle kinds (ChallengeContent.BattleType): 1 normal challenge, 2 tower, 3 endless
 * (Forver), as ChallengeComponent reads them; 5 Destiny grants random equipment.
 */
public enum eBattleType
{
	None = 0,
	Challenge = 1,
	Tower = 2,
	Forver = 3,
	Protect = 4,
	Destiny = 5,
	PhypleMap = 6,
}
