/*
 * A pet skill record; so far the game reads only its key.
 */
using System;

[Serializable]
public class PetSkillContent : BaseContent
{
}
