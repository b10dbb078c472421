///------------------------------------------
/// 文件名称：unity_text
/// 功能描述：Unity GUIText 的枚举层 compat
///
/// 创建日期：2026.5.29
///------------------------------------------
namespace ZG
{
	/// <summary>
	/// Nine anchors in row-major order: the value is row times 3 plus column, e.g. MiddleRight =
	/// 1*3+2 = 5.
	/// </summary>
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum TextAlignment
	{
		Left,
		Center,
		Right
	}
}
