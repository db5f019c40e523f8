/*
 * Names three horizontal anchor positions; Middle is the default value 0.
 */
namespace Selteza.Udt.Boundaries
{
	public enum DepthAnchorTypes
	{
		Middle = 0,
		Left = 1,
		Right = 2,
	}
}
