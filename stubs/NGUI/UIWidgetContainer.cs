// Stand-in for NGUI's UIWidgetContainer: the common base of NGUI components that hold or drive widgets (buttons, grids, toggles, bars).
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
