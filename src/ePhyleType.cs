/*
 * Races (MercenaryContent.PhyleType, CollectContent.Race); the name text of race n is
 * GUIText 2940001 + (n - 1) (Common.GetPhyleString).
 */
public enum ePhyleType
{
	Renzu = 1,
	Jingling = 2,
	Airen = 3,
	Shouren = 4,
	Wangling = 5,
	Chongzu = 6,
	Emo = 7,
	Jixie = 8,
	Longzu = 9,
	Tuteng = 10,
	Bianyi = 11,
	Kuilei = 12,
	God = 13,
}
