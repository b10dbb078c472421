/*
 * Weapon state for a player holding nothing: construction is forwarded to BasePlayerState, ammo
 * and capacity both report zero, and both ammo-increase calls do nothing.
 */
using System;
using UnityEngine;

namespace ZG
{
    [Serializable]
    public class PlayerWithNull : BasePlayerState
    {
        public PlayerWithNull(Animation playerAnimation, Transform playerTransform, BasicPlayer basicPlayer, int weaponControlID, int weaponID) : base(playerAnimation, playerTransform, basicPlayer, weaponControlID, weaponID)
        {
        }

        public override int GetAmmoMax()
        {
            return 0;
        }

        public override int GetAmmo()
        {
            return 0;
        }

        public override void IncreaseAmmo(int value)
        {

        }

        public override void IncreaseAmmoByRatio(float ratio)
        {

        }
    }
}
