using System.Collections.Generic;

namespace ZG
{
    /// <summary>
    /// This instance's side of a network game.
    /// </summary>
    public class NetworkGameManager
    {
        /// <summary>
        /// Achievements that the host recorded for the client's kills, to be passed to the client.
        /// </summary>
        internal readonly List<int> _clientAchievements = new List<int>();

        public void CacheClientAchievement(int id)
        {
            _clientAchievements.Add(id);
        }
    }
}
