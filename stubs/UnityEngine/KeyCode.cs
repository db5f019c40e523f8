// Stand-in for the Unity engine's KeyCode: keyboard and mouse button codes.
namespace UnityEngine
{
    /// <summary>
    /// Only some of Unity's key codes, with Unity's values.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        Alpha1 = 49,
        Alpha2 = 50,
        A = 97,
        D = 100,
        J = 106,
        S = 115,
        W = 119,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
    }
}
