/*
 * A dropped good waits on the ground to be picked up. Each Core counts down its life. When the
 * level's player overlaps it in the x-z plane, the good applies its effect and is removed.
 * Otherwise it is removed once its life runs out.
 */
using System;

namespace ZG
{
    /// <summary>
    /// A good a crate dropped: ammo, money or medicine. The local player takes it by walking onto it;
    /// unless taken it goes after StaticObjectData.LIFE_TIME seconds.
    /// </summary>
    [Serializable]
    public class BaseGood : BaseStaticObject
    {
        private float _lifeLeft = StaticObjectData.LIFE_TIME;

        public BaseGood(int type, int bornX, int bornZ, int runtimeID) : base(type, bornX, bornZ, runtimeID)
        {
        }

        public override void Core()
        {
            if (_isDead)
            {
                return;
            }
            _lifeLeft -= Time.deltaTime;
            BasicPlayer player = MonoBasicLevel.levelManager.GetPlayer();
            Vector3 p = GetPosition(), q = player.GetPosition();
            // The pickup test adds both collision radii: radii 20 and 30 take the good at a ground
            // distance of 50 or less. A dead player never takes it, but its life still counts
            // down.
            if (!player.IsDied() && Vector2.Distance(new Vector2(p.x, p.z), new Vector2(q.x, q.z)) <= GetCollisionRadius() + player.GetCollisionRadius())
            {
                Take(player);
                Destroy();
            }
            else if (_lifeLeft <= 0)
            {
                Destroy();
            }
        }

        private void Take(BasicPlayer player)
        {
            if (_type == StaticObjectData.AMMO_01_TYPE)
            {
                player.GetCurrentWeaponState().IncreaseAmmoByRatio(StaticObjectData.AMMO_INCREASE_RATIO);
            }
            else if (_type == StaticObjectData.MEDIC_01_TYPE)
            {
                player.Heal(StaticObjectData.MEDIC_INCREASE_RATIO);
            }
            else if (_type == StaticObjectData.MONEY_01_TYPE)
            {
                PlayerGeneralLogic.IncreaseSoftCoinNum(StaticObjectData.GET_MONEY_01_INCREASE_VALUE(0));
            }
            else if (_type == StaticObjectData.MONEY_02_TYPE)
            {
                PlayerGeneralLogic.IncreaseSoftCoinNum(StaticObjectData.GET_MONEY_02_INCREASE_VALUE(0));
            }
            // Every type plays the sound at its own index, even a type that matches none of the
            // four effects above.
            BasicPlayer.PlaySound(AudioData.GOOD_ACTIVE_SOUND_RESOURCE_PATH[_type]);
        }
    }
}
