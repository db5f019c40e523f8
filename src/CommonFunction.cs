/*
 * Small shared helpers over table data. GetSounds gives the sound ids an action plays: the
 * action's list without its empty (0) entries.
 */
using System;
using System.Collections.Generic;

public static class CommonFunction
{
    public static List<Int32> GetSounds(List<Int32> sounds)
    {
        List<Int32> result = new List<Int32>();
        if (sounds == null)
        {
            return result;
        }
        for (int i = 0; i < sounds.Count; i++)
        {
            if (sounds[i] != 0)
            {
                result.Add(sounds[i]);
            }
        }
        return result;
    }
}
