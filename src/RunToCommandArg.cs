/*
 * Argument of the RunTo command: where to go, whether to go even while the NPC may not move
 * (bForce), and whether to keep the current state instead of entering the run state (bKeepState;
 * the caller then moves the NPC itself).
 */
using UnityEngine;

public class RunToCommandArg
{
    public Vector3 position;
    public bool bForce;
    public bool bKeepState;

    public RunToCommandArg(Vector3 pos, bool bForceRun, bool bKeep = false)
    {
        position = pos;
        bForce = bForceRun;
        bKeepState = bKeep;
    }
}
