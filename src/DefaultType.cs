/*
 * Kind of a default target (DefaultTarget), cast from a plain int.
 */
public enum DefaultType
{
}
