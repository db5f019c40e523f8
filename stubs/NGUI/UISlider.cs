// Stand-in for NGUI's UISlider: a progress bar the player can drag; the stand-in receives no drags, so it is the bar itself.
public class UISlider : UIProgressBar
{
}
