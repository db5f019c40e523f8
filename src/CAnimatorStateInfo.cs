/// <summary>
/// Holds an animation's start time, whether playback has begun, and its length.
/// </summary>
public class CAnimatorStateInfo {
    public float startTime = 0f;
    public bool bStartPlay = false;
    public float originalLength = 0f;
}
