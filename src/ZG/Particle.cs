///------------------------------------------
/// 文件名称：Particle
/// 功能描述：模拟 Unity Particle 类型
///
/// 创建日期：2012.7.20
///------------------------------------------

namespace ZG
{
/// <summary>
/// This is a mutable value type, so copies are independent; editing an array element needs
/// indexing, not a foreach variable.
/// </summary>
public struct Particle
{
	public Vector3 position;
	public Vector3 velocity;
	public float energy;
	public float startEnergy;
	public float size;
	public float rotation;
	public float angularVelocity;
	public Color color;
}
}
