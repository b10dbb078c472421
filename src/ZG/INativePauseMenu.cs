///------------------------------------------
/// 文件名称：INativePauseMenu
/// 功能描述：原生暂停菜单接口
/// 创建日期：2012.9.22
///------------------------------------------
namespace ZG
{
/// <summary>
/// Offers only three parameterless calls: a visibility query, Show and Hide.
/// </summary>
public interface INativePauseMenu
{
	bool IsShow();
	void Show();
	void Hide();
}
}
