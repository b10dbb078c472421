// Namespaces that files import and take nothing from: the game's own types in namespace ZG stand for
// the Unity ones.
namespace UnityEngine
{
}
namespace MUFrameWork
{
}
namespace Light.GUIFramework.SimpleUI
{
}
