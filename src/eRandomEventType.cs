/*
 * Events of a random chest (RandomEventContent.EventType); the message text of event n
 * is GUIText 1400097 + n.
 */
public enum eRandomEventType
{
	GetGold = 1,
	RandomItem = 2,
	GetEquip = 3,
	ProtectHpUp = 4,
	ProtectDefenceUp = 5,
	ProtectHpRateUp = 6,
	GetDiamond = 7,
	CallBusinessman = 8,
	Tanxian = 9,
}
