/*
 * Called when a button (CButton) is pressed and when it is released (pressed false).
 */
namespace Games.Item
{
	public delegate void DurationPressDelegate(CButton button, bool pressed);
}
