/*
 * A crate takes hits on its own HP. The hit that empties it plays the explode sound, may leave
 * goods at the crate's place, and then removes the crate through Destroy and the level manager.
 */
using System;
using System.Collections.Generic;

namespace ZG
{
    /// <summary>
    /// A crate. Hits take its HP; when none is left it explodes and, if it drops, leaves each good of
    /// its drop list with its type's drop possibility.
    /// </summary>
    [Serializable]
    public class BaseContainer : BaseStaticObject
    {
        private readonly List<int> _dropList;
        private readonly bool _drop;
        private readonly XPer _hp;

        public BaseContainer(Transform staticObjTrans, int type, int bornX, int bornZ, List<int> dropList, int runtimeID, bool drop)
            : base(staticObjTrans, type, bornX, bornZ, runtimeID)
        {
            _dropList = dropList;
            _drop = drop;
            _hp = new XPer(StaticObjectData.HP_MAX_VALUE[type]);
        }

        public virtual void BeHit(bool isFromLeft, float damage)
        {
            // A hit on a crate already marked dead returns at once.
            if (_isDead)
            {
                return;
            }
            _hp.DecreaseValueSafe(damage);
            if (!_hp.IsEmpty())
            {
                return;
            }
            BasicPlayer.PlaySound(AudioData.CONTAINER_EXPLODE_SOUND_RESOURCE_PATH);
            if (_drop)
            {
                Vector3 p = GetPosition();
                foreach (int good in _dropList)
                {
                    // Each good of the list rolls on its own against the type's possibility, so a
                    // crate can drop none, some or all of its list.
                    if (Random.value < StaticObjectData.CONTAINER_DROP_POSSIBILITY[_type])
                    {
                        // Each good is placed at the crate's x and z cut to whole numbers, with a
                        // fresh runtime id from the level manager.
                        MonoBasicLevel.levelManager.AddStaticObject(new BaseGood(good, (int)p.x, (int)p.z, MonoBasicLevel.levelManager.NewStaticObjectRuntimeID()));
                    }
                }
            }
            Destroy();
            MonoBasicLevel.levelManager.OnStaticObjectDie(this);
        }
    }
}
