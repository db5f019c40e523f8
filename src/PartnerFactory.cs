/*
 * The ObjectFactory pool for hero models and stages shown on the UI stages, keyed "Partner".
 */
using GameLibrary;

public class PartnerFactory : ObjectFactory
{
    public PartnerFactory()
        : base("Partner")
    {
    }
}
