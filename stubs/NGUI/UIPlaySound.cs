// Stand-in for NGUI's UIPlaySound: plays a clip through NGUITools.PlaySound when its trigger message (click, press, release) arrives.
using UnityEngine;

/// <summary>
/// Plays audioClip through NGUITools.PlaySound when a hover, press or click message matches
/// trigger, while enabled.
/// </summary>
public class UIPlaySound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }

    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    public float volume = 1f;
    public float pitch = 1f;

    private void OnHover(bool isOver)
    {
        if (trigger == (isOver ? Trigger.OnMouseOver : Trigger.OnMouseOut))
        {
            Play();
        }
    }

    private void OnPress(bool isPressed)
    {
        if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease))
        {
            Play();
        }
    }

    private void OnClick()
    {
        if (trigger == Trigger.OnClick)
        {
            Play();
        }
    }

    public void Play()
    {
        if (enabled)
        {
            NGUITools.PlaySound(audioClip, volume, pitch);
        }
    }
}
