// Stand-in for the Unity engine's SystemLanguage: the device language (engine numbering).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Indonesian = 20,
        Korean = 23,
        Thai = 36,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }
}
