/*
 * A skill effect record; so far the game reads only its key.
 */
using System;

[Serializable]
public class SkillEffectContent : BaseContent
{
}
