///------------------------------------------
/// 文件名称：platform
/// 功能描述：Godot 侧的 Unity 平台相关枚举 / Touch / iPhoneGeneration compat
///
/// 创建日期：2026.5.29
///------------------------------------------
namespace ZG
{
	/// <summary>Unity 运行平台枚举</summary>
	public enum RuntimePlatform
	{
		/// <summary>
		/// OSXEditor takes the implicit value 0, so a default RuntimePlatform reads as OSXEditor.
		/// </summary>
		OSXEditor,
		/// <summary>
		/// Explicit values differ from listed order, so casts must use the value.
		/// </summary>
		IPhonePlayer = 8,
		Android = 11,
		WindowsPlayer = 2
	}

	/// <summary>Unity Touch 结构体 compat</summary>
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	/// <summary>Unity 触点状态枚举</summary>
	public enum TouchPhase
	{
		/// <summary>
		/// Began is 0, so a default TouchPhase reads as Began.
		/// </summary>
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>Unity iPhone 设备分代枚举 compat</summary>
	public enum iPhoneGeneration
	{
		Unknown
	}
}
