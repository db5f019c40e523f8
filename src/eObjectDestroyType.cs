/*
 * How Release lets a loaded object go: Memory hands it back to its factory, Pool destroys it.
 */
public enum eObjectDestroyType
{
	Memory = 0,
	Pool = 1,
}
