///------------------------------------------
/// 文件名称：rendering
/// 功能描述：Unity 渲染相关枚举 compat
///------------------------------------------
namespace ZG
{
	/// <summary>Unity 摄像机清屏方式</summary>
	public enum CameraClearFlags
	{
		/// <summary>
		/// Numbering starts at 1, so default(CameraClearFlags), which is 0, matches no named
		/// member.
		/// </summary>
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	/// <summary>着色器种类</summary>
	public enum ShaderKind
	{
		VertexLit,
		Texture,
		Particle,
		Tinted,
		Hidden
	}

	/// <summary>Unity 纹理格式</summary>
	public enum TextureFormat
	{
		/// <summary>
		/// Explicit values skip 6 and jump to 33, so integer casts must use these numbers.
		/// </summary>
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		PVRTC_RGBA4 = 33
	}

	/// <summary>Unity 坐标空间</summary>
	public enum Space
	{
		/// <summary>
		/// World is 0 and is therefore the default value.
		/// </summary>
		World,
		Self
	}
}
