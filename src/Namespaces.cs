// Namespaces that files import and take nothing from: the game's own types in namespace ZG stand for
// the Unity ones, and the GUI frameworks' for the menus.
namespace UnityEngine.SceneManagement
{
}

namespace Light.GUIFramework.SimpleUI
{
}

namespace MUFrameWork
{
}
