using System;

namespace ZG
{
    /// <summary>The kills of the level: this instance's player's, and all of them.</summary>
    [Serializable]
    public class LevelScorer
    {
        private int _localNPCKilled;
        private int _totalNPCKilled;

        public virtual void AddKill(bool byLocalPlayer)
        {
            _totalNPCKilled++;
            if (byLocalPlayer)
            {
                _localNPCKilled++;
            }
        }

        public virtual int GetLocalNPCKilled()
        {
            return _localNPCKilled;
        }

        public virtual int GetTotalNPCKilled()
        {
            return _totalNPCKilled;
        }
    }
}
