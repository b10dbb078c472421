using System;

namespace ZG
{
    /// <summary>The in-level UI's sounds, by AudioData's UI sound ids.</summary>
    [Serializable]
    public class UIAudioManager
    {
        public virtual void PlaySoundByID(int soundID)
        {
            BasicPlayer.PlaySound(AudioData.UI_SOUND_RESOURCE_PATH[soundID]);
        }
    }
}
