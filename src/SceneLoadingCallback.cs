/*
 * Callback of one scene-loading step (stSceneStep): CLoadingManager runs it once when the loading
 * queue reaches the step.
 */

/// <summary>
/// 场景加载步骤回调
/// </summary>
public delegate void SceneLoadingCallback();
