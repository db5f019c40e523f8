/*
 * Names the base locations an Xcode project path can be relative to; ABSOLUTE is the default 0.
 */
namespace UnityEditor.XCodeEditor
{
	public enum TreeEnum
	{
		ABSOLUTE = 0,
		GROUP = 1,
		BUILT_PRODUCTS_DIR = 2,
		DEVELOPER_DIR = 3,
		SDKROOT = 4,
		SOURCE_ROOT = 5,
	}
}
