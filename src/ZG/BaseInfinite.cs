using System;
using System.Collections.Generic;

namespace ZG
{
    /// <summary>
    /// The infinite mode's supply box: when the player reaches it, it opens the buff dialog with its
    /// buffs and is used up.
    /// </summary>
    [Serializable]
    public class BaseInfinite : BaseStaticObject
    {
        private readonly List<InfiniteBuffMeta> _buffList;

        public BaseInfinite(Transform staticObjTrans, int type, int bornX, int bornZ, List<InfiniteBuffMeta> buffList, int runtimeID)
            : base(staticObjTrans, type, bornX, bornZ, runtimeID)
        {
            _buffList = buffList;
        }

        public override void Core()
        {
            BasicPlayer player = MonoBasicLevel.levelManager.GetPlayer();
            Vector3 p = GetPosition(), q = player.GetPosition();
            if (!_isDead && !player.IsDied() && Vector2.Distance(new Vector2(p.x, p.z), new Vector2(q.x, q.z)) <= GetCollisionRadius() + player.GetCollisionRadius())
            {
                Active(player.IsLocal());
            }
        }

        /// <summary>Opens the buff dialog for the local player and is used up.</summary>
        public virtual void Active(bool isLocal)
        {
            if (isLocal)
            {
                MonoBasicLevel.levelManager.LevelToInfinite(_buffList);
            }
            Destroy();
        }
    }
}
