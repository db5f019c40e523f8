/*
 * A drop object record; so far the game reads only its key.
 */
using System;

[Serializable]
public class DropObjectContent : BaseContent
{
}
