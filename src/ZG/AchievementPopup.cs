using System.Collections.Generic;
using Godot;

namespace ZG
{
    /// <summary>
    /// Announces a finished achievement. The popup itself is an engine scene not written here, so
    /// Show prints the achievement and records its id.
    /// </summary>
    public class AchievementPopup
    {
        internal static readonly List<int> _shownIDs = new List<int>();

        public static void Show(int id)
        {
            GD.Print("Achievement " + id + " finished");
            _shownIDs.Add(id);
        }
    }
}
