using System;

namespace ZG
{
    /// <summary>The kills of the level by this instance's player.</summary>
    [Serializable]
    public class LevelScorer
    {
        private int _localNPCKilled;

        public virtual void AddKill(bool byLocalPlayer)
        {
            if (byLocalPlayer)
            {
                _localNPCKilled++;
            }
        }

        public virtual int GetLocalNPCKilled()
        {
            return _localNPCKilled;
        }
    }
}
