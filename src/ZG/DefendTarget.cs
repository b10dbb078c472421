using System;

namespace ZG
{
    /// <summary>The enemies' post that the player has to destroy: hits take its HP, and at none it is gone.</summary>
    [Serializable]
    public class DefendTarget : BaseStaticObject
    {
        [NonSerialized] public static float HP_MAX = 200;

        private readonly XPer _hp = new XPer(HP_MAX);

        public DefendTarget(int bornX, int bornZ, int runtimeID) : base(StaticObjectData.DESTINATION_01_TYPE, bornX, bornZ, runtimeID)
        {
        }

        public virtual void BeHit(float damage)
        {
            if (_isDead)
            {
                return;
            }
            _hp.DecreaseValueSafe(damage);
            if (_hp.IsEmpty())
            {
                Destroy();
                MonoBasicLevel.levelManager.OnStaticObjectDie(this);
            }
        }
    }
}
