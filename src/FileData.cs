/*
 * Helpers for the resource packing rules: ConvertResourcesType reads the kind a rule names
 * (a ResourcesType member name, any letter case); an unknown name gives None.
 */
using System;

public static class FileData
{
    public static ResourcesType ConvertResourcesType(string typeName)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            return ResourcesType.None;
        }
        ResourcesType type;
        if (Enum.TryParse(typeName.Trim(), true, out type) && Enum.IsDefined(typeof(ResourcesType), type))
        {
            return type;
        }
        return ResourcesType.None;
    }
}
