///------------------------------------------
/// 文件名称：animation
/// 功能描述：Unity 动画相关枚举 compat
///------------------------------------------
namespace ZG
{
	/// <summary>Unity 动画播放模式</summary>
	public enum PlayMode
	{
		/// <summary>
		/// Explicit values are not consecutive, so casting any other integer gives an unnamed
		/// member.
		/// </summary>
		StopSameLayer = 0,
		StopAll = 4
	}

	/// <summary>Unity 动画排队模式</summary>
	public enum QueueMode
	{
		/// <summary>
		/// Explicit values are kept as declared, so the members do not follow their listed
		/// position.
		/// </summary>
		CompleteOthers = 0,
		PlayNow = 2
	}

	/// <summary>Unity 动画循环模式</summary>
	public enum WrapMode
	{
		/// <summary>
		/// Default is 0, so an unset WrapMode field reads as Default.
		/// </summary>
		Default = 0,
		Once = 1,
		/// <summary>
		/// Once and Clamp share the value 1, so a switch cannot list both and converting either to
		/// a string gives one of the two names.
		/// </summary>
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}
}
