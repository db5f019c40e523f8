/*
 * Kinds of loaded objects, which pick the factory that pools them (CObject.ObjectType).
 */
public enum eObjectType
{
	Monster = 0,
	Partner = 1,
	Weapon = 2,
	Particle = 3,
	UIScene = 4,
}
