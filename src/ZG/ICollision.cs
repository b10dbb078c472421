///------------------------------------------
/// 文件名称：ICollision
/// 功能描述：碰撞接口
/// 创建日期：2012.9.25
///------------------------------------------
namespace ZG
{
/// <summary>
/// Exposes a Vector3 position paired with an integer radius, nothing else.
/// </summary>
public interface ICollision
{
	Vector3 GetPosition();
	int GetCollisionRadius();
}
}
