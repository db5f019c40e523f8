// Stand-in for NGUI's UIFont: a bitmap font, kept as the material its glyphs are drawn with.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
