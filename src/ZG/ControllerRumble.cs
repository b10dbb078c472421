/*
 * Maps player damage to a joypad vibration strength and length, then sends the same vibration to
 * every connected joypad.
 */
using Godot;

namespace ZG
{
    /// <summary>
    /// 主角受击 / 死亡时的手柄震动。分两档：
    ///   - 受击非致命：强度随损失 HP 占比 MinStrength..1，短促 0.18~0.3s
    ///   - 死亡：满强度，0.6s
    /// Godot 手柄震动：Input.StartJoyVibration(device, weakMagnitude, strongMagnitude, duration)。
    /// 没有手柄（GetConnectedJoypads 为空）= 静默无事发生，所以不用做指针/键鼠分支。
    /// </summary>
    public static class ControllerRumble
    {
        private const float MinStrength = 0.35f; //轻伤时的最低强度
        private const float FullStrengthHPLoss = 0.25f; //单次损失 HP 达到此值时强度拉满
        private const float HitDuration = 0.18f; //受击震动的基础时长
        private const float DeathDuration = 0.6f;

        /// <summary>
        /// 主角受击时调。hpLost = 本次实际损失的 HP（护盾 / DR 之后）；died = 致命受击。
        /// 设置里关掉震动时直接跳过。
        /// </summary>
        public static void OnPlayerDamaged(float hpLost, bool died)
        {
            if (GameOptions.Vibration == false)
            {
                return;
            }
            // A fatal hit still rumbles even when no HP was lost, while a zero or negative
            // non-fatal loss does nothing.
            if (hpLost <= 0f && died == false)
            {
                return;
            }

            float magnitude;
            float weakMagnitude;
            float duration;

            if (died)
            {
                magnitude = 1f;
                weakMagnitude = 1f;
                duration = DeathDuration;
            }
            else
            {
                // For example, hpLost 0.1 gives t 0.4, strong magnitude 0.61, weak magnitude 0.366
                // and a duration of 0.228 seconds; any loss of 0.25 or more clamps t to 1.
                float t = Mathf.Clamp01(hpLost / FullStrengthHPLoss);
                magnitude = Mathf.Lerp(MinStrength, 1f, t);
                // The weak motor runs at 0.6 of the strong one, with DeathDuration reused as that
                // factor.
                weakMagnitude = magnitude * DeathDuration;
                duration = HitDuration + (0.12f * t);
            }

            foreach (int device in Godot.Input.GetConnectedJoypads())
            {
                Godot.Input.StartJoyVibration(device, weakMagnitude, magnitude, duration);
            }
        }
    }
}
