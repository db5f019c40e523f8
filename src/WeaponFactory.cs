/*
 * Supplies an ObjectFactory configured with the "Weapon" key and nothing more.
 */
using GameLibrary;

public class WeaponFactory : ObjectFactory
{
    public WeaponFactory()
        : base("Weapon")
    {
    }
}
