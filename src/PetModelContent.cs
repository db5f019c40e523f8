/*
 * A pet model record; so far the game reads only its key.
 */
using System;

[Serializable]
public class PetModelContent : BaseContent
{
}
