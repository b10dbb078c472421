using System;

namespace ZG
{
    /// <summary>The player's voice: a line for every few kills of a combo, no more often than COMBO_SOUND_MIN_INTERVAL.</summary>
    [Serializable]
    public class CVManager
    {
        /// <summary>The combo counts that earn each of the combo lines.</summary>
        [NonSerialized] public static int[] COMBO_SOUND_THRESHOLD = new int[] { 5, 10, 20, 40 };

        private float _lastComboSoundTime = -1000f;

        public virtual void PlayComboSound(int comboNum)
        {
            int line = Array.IndexOf(COMBO_SOUND_THRESHOLD, comboNum);
            if (line < 0 || AudioGeneralLogic.IsCVMute() || Time.time - _lastComboSoundTime < AudioData.COMBO_SOUND_MIN_INTERVAL)
            {
                return;
            }
            _lastComboSoundTime = Time.time;
            BasicPlayer.PlaySound(AudioData.COMBO_SOUND_RESOURCE_PATH[line]);
        }
    }
}
