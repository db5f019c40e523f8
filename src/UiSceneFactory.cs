/*
 * Supplies an ObjectFactory configured with the "uiscene" key and nothing more.
 */
using GameLibrary;

/// <summary>
/// UI场景工厂
/// </summary>
public class UiSceneFactory : ObjectFactory
{
    public UiSceneFactory()
        : base("uiscene")
    {
    }
}
