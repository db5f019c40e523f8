/*
 * Declares the holder class that stores AudioContent records.
 */
using UnityEngine;

public class AudioHolder : BaseHolder<AudioContent>
{
}
