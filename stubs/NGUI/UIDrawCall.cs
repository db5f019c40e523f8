// Stand-in for NGUI's UIDrawCall: the batch a panel draws with; here it only names the clipping kinds a panel can use.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        SoftClip = 3,
        ConstrainButDontClip = 4,
    }
}
