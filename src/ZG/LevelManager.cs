namespace ZG
{
    /// <summary>
    /// The running level. Its answers come from plain state that the level sets.
    /// </summary>
    public class LevelManager
    {
        internal bool _isPvPLevel;
        internal NetworkGameManager _localNetworkGameManager = new NetworkGameManager();

        public bool IsPvPLevel()
        {
            return _isPvPLevel;
        }

        public NetworkGameManager GetLocalNetworkGameManager()
        {
            return _localNetworkGameManager;
        }
    }
}
