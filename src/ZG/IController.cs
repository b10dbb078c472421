///------------------------------------------
/// 文件名称：IController
/// 功能描述：控制器接口
/// 创建日期：2012.3.9
///------------------------------------------
namespace ZG
{
public interface IController
{
	/// <summary>
	/// Button state is an int keyed by an integer button ID, not a bool.
	/// </summary>
	int GetButtonStateByID(int btnID);
	int GetMoveAngle();
	bool IsMoving();
}
}
