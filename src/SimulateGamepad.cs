/*
 * Turns keyboard key events into gamepad-style messages sent with SendMessage to components on the
 * same GameObject. OnGUI checks each key event: arrow keys set the left stick, keypad 0 to 8 press
 * buttons, and 1 and 2 drive L2 and R2 pressure. Payloads are strings of integer codes and values
 * joined by commas, and receivers must parse them.
 */
using UnityEngine;

public class SimulateGamepad : MonoBehaviour
{
	/// <summary>
	/// Key codes are sent as text in the button and pressure payloads. For example, Keypad3 sends
	/// the text of KEYCODE_BUTTON_A.
	/// </summary>
	private const int KEYCODE_BACK = 4;
	private const int KEYCODE_DPAD_UP = 19;
	private const int KEYCODE_DPAD_DOWN = 20;
	private const int KEYCODE_DPAD_LEFT = 21;
	private const int KEYCODE_DPAD_RIGHT = 22;
	private const int KEYCODE_BUTTON_A = 96;
	private const int KEYCODE_BUTTON_B = 97;
	private const int KEYCODE_BUTTON_X = 99;
	private const int KEYCODE_BUTTON_Y = 100;
	private const int KEYCODE_BUTTON_L1 = 102;
	private const int KEYCODE_BUTTON_R1 = 103;
	private const int KEYCODE_BUTTON_L2 = 104;
	private const int KEYCODE_BUTTON_R2 = 105;
	private const int KEYCODE_BUTTON_THUMBL = 106;
	private const int KEYCODE_BUTTON_THUMBR = 107;
	private const int KEYCODE_BUTTON_START = 108;
	private const int KEYCODE_BUTTON_HELP = 198;
	private const int KEYCODE_BUTTON_KEYBOARD = 199;
	private const int KEYCODE_LEFT_STICK = 200;
	private const int KEYCODE_RIGHT_STICK = 201;

    private const int ACTION_DOWN = 0;
    private const int ACTION_UP = 1;
    private const int ACTION_PRESSURE = -1;

    private const int ACTION_DISCONNECTED = 0;
    private const int ACTION_CONNECTED = 1;
    private const int ACTION_CONNECTING = 2;

    private const int NONE = -100;

    /// <summary>
    /// Overwritten on every OnGUI call, so it carries nothing from one event to the next.
    /// </summary>
    private Event currentEvent;

    /// <summary>
    /// OnGUI can run several times per frame, but only key events pass the isKey check, so each key
    /// event sends at most one message.
    /// </summary>
    void OnGUI()
    {
        if (Event.current != null)
        {
            currentEvent = Event.current;
            if (currentEvent.isKey)
            {
                int button = KeypadButton(currentEvent.keyCode);
                if (currentEvent.type == EventType.KeyDown)
                {
                    // Each arrow sends a whole stick position, not a change. Pressing Up and then
                    // Left sends 0,1 and then -1,0, so two arrows never combine into a diagonal.
                    if (currentEvent.keyCode == KeyCode.UpArrow)
                    {
                        SendMessageToLeftStick(0, 1);
                    }
                    else if (currentEvent.keyCode == KeyCode.DownArrow)
                    {
                        SendMessageToLeftStick(0, -1);
                    }
                    else if (currentEvent.keyCode == KeyCode.LeftArrow)
                    {
                        SendMessageToLeftStick(-1, 0);
                    }
                    else if (currentEvent.keyCode == KeyCode.RightArrow)
                    {
                        SendMessageToLeftStick(1, 0);
                    }
                    else if (button != NONE)
                    {
                        SendMessageToButtonDown(button);
                    }
                    else if (currentEvent.keyCode == KeyCode.Alpha1)
                    {
                        SendMessageToPressure(KEYCODE_BUTTON_L2, 1);
                    }
                    else if (currentEvent.keyCode == KeyCode.Alpha2)
                    {
                        SendMessageToPressure(KEYCODE_BUTTON_R2, 1);
                    }
                }
                else if (currentEvent.type == EventType.KeyUp)
                {
                    // Releasing any arrow centers the stick, even while another arrow is held. For
                    // example, hold Left (-1,0), then press Up (0,1) and release it: the stick
                    // reads 0,0 while Left is still down.
                    if (currentEvent.keyCode == KeyCode.UpArrow)
                    {
                        SendMessageToLeftStick(0, 0);
                    }
                    else if (currentEvent.keyCode == KeyCode.DownArrow)
                    {
                        SendMessageToLeftStick(0, 0);
                    }
                    else if (currentEvent.keyCode == KeyCode.LeftArrow)
                    {
                        SendMessageToLeftStick(0, 0);
                    }
                    else if (currentEvent.keyCode == KeyCode.RightArrow)
                    {
                        SendMessageToLeftStick(0, 0);
                    }
                    else if (button != NONE)
                    {
                        SendMessageToButtonUp(button);
                    }
                    else if (currentEvent.keyCode == KeyCode.Alpha1)
                    {
                        SendMessageToPressure(KEYCODE_BUTTON_L2, 0);
                    }
                    else if (currentEvent.keyCode == KeyCode.Alpha2)
                    {
                        SendMessageToPressure(KEYCODE_BUTTON_R2, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The button that keypad 0 to 8 stand for, or NONE for any other key.
    /// </summary>
    static int KeypadButton(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.Keypad0: return KEYCODE_DPAD_UP;
            case KeyCode.Keypad1: return KEYCODE_BUTTON_X;
            case KeyCode.Keypad2: return KEYCODE_BUTTON_Y;
            case KeyCode.Keypad3: return KEYCODE_BUTTON_A;
            case KeyCode.Keypad4: return KEYCODE_BUTTON_B;
            case KeyCode.Keypad5: return KEYCODE_BACK;
            case KeyCode.Keypad6: return KEYCODE_BUTTON_START;
            case KeyCode.Keypad7: return KEYCODE_BUTTON_L1;
            case KeyCode.Keypad8: return KEYCODE_BUTTON_R1;
            default: return NONE;
        }
    }

    /// <summary>
    /// x and y are only -1, 0 or 1 here, so a Left press builds the text -1,0.
    /// </summary>
    void SendMessageToLeftStick(float x, float y)
    {
        // SendMessage calls every component on this GameObject that has a method with this name.
        // With the default options, Unity logs an error if no component has one.
        SendMessage("ReceiveLeftStickMessage", x.ToString() + "," + y.ToString());
    }

    /// <summary>
    /// Uses the same x,y text format as the left stick, sent under the ReceiveRightStickMessage
    /// name.
    /// </summary>
    void SendMessageToRightStick(float x, float y)
    {
        SendMessage("ReceiveRightStickMessage", x.ToString() + "," + y.ToString());
    }

    void SendMessageToButtonDown(int keycode)
    {
        // Receivers must use the exact spelling ReceiveButtomDownMessage for SendMessage to find
        // them.
        SendMessage("ReceiveButtomDownMessage", keycode.ToString());
    }

    void SendMessageToButtonUp(int keycode)
    {
        SendMessage("ReceiveButtomUpMessage", keycode.ToString());
    }

    void SendMessageToPressure(int keycode, float val)
    {
        // The payload is the key code followed by the value, for example 105,1 when Alpha2 is
        // pressed and 105,0 when it is released.
        SendMessage("ReceivePressureMessage", keycode.ToString() + "," + val.ToString());
    }
}
