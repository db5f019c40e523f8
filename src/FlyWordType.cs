/*
 * Kinds of floating battle text (FlywordMediator).
 */
public enum FlyWordType
{
	None = 0,
	RoleDamage = 1,
	MonsterDamage = 2,
	RoleCritDamage = 3,
	MonsterCritDamage = 4,
	RoleHeading = 5,
	RoleDodgeWord = 6,
	MonsterDodgeWord = 7,
	GoldItem = 8,
	ComboWord = 9,
	ResultWord = 10,
}
