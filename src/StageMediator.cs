/*
 * The stage screen. Callers use only its home scene numbers (eHomeSceneType, SceneInfoHolder keys)
 * to enter the home scene.
 */
using UnityEngine;

public class StageMediator : BaseMediator
{
    public enum eHomeSceneType
    {
        Home = 1000,
    }

    public StageMediator()
        : base("panel_ui_stage")
    {
    }
}
