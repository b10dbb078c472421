///------------------------------------------
/// 文件名称：INPCAttackable
/// 功能描述：NPC 攻击接口
/// 创建日期：2012.4.27
///------------------------------------------
namespace ZG
{
public interface INPCAttackable
{
	Vector3 GetPosition();
	/// <summary>
	/// Attackers are registered and unregistered through this pair by BaseNPC reference.
	/// </summary>
	void AddAttackNPC(BaseNPC aNPC);
	void RemoveAttackNPC(BaseNPC aNPC);
	void BeAttack(float attackValue);
	/// <summary>
	/// Like BeAttack, but it also passes a retreat distance as an int and an angle as a float.
	/// </summary>
	void BeAttackWithRetreat(float attackValue, int retreatDistance, float retreatRadian);
	int GetAttackCollisionRadius();
	int GetRuntimeID();
	bool IsAvaiable();
}
}
