/*
 * Supplies an ObjectFactory configured with the "UIParticle" key and nothing more.
 */
using GameLibrary;

/// <summary>
/// UI粒子系统工厂
/// </summary>
public class UIParticleSystemFactory : ObjectFactory
{
    public UIParticleSystemFactory()
        : base("UIParticle")
    {
    }
}
