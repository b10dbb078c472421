using System;

namespace ZG
{
    /// <summary>A barrier: it stands on the shoot line and takes the blow that would go past it.</summary>
    [Serializable]
    public class BaseBarrier : BaseStaticObject
    {
        public BaseBarrier(int bornX, int bornZ, int runtimeID) : base(StaticObjectData.BARRIER_01_TYPE, bornX, bornZ, runtimeID)
        {
        }
    }
}
