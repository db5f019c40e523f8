/*
 * A scene story record; so far the game reads only its key.
 */
using System;

[Serializable]
public class SceneStoryContent : BaseContent
{
}
