/*
 * Kinds of resources a packing rule (PathData) covers; the rule names its kind by the member name.
 */
public enum ResourcesType
{
    None = 0,
    Prefab,
    Texture,
    Atlas,
    Material,
    Model,
    Animation,
    Audio,
    Scene,
    Shader,
    Font,
    Text,
}
