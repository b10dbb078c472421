/*
 * Owns one looping background-music instance. The constructor loads the prefab by music ID and
 * keeps its AudioSource. StartBGM and StopBGM play and stop that source. Each Core call lowers the
 * volume while the level is paused or ended and restores it afterwards.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

namespace ZG
{
    [Serializable]
    public class AudioManager
    {
        private bool _isMusicMute;

        private bool _isSoundMute;

        private bool _isCVMute;

        private int _backGroundMusicID;

        private GameObject _backGroundMusic;

        private AudioSource _backGroundMusicAudioSource;

        /// <summary>
        /// backGroundMusicID must be from 1 to 6, an index into AudioData.BGM_RESOURCE_PATH, and
        /// the loaded prefab must carry an AudioSource.
        /// </summary>
        public AudioManager(int backGroundMusicID)
        {
            _backGroundMusicID = backGroundMusicID;

            _isMusicMute = AudioGeneralLogic.IsMusicMute();
            _isSoundMute = AudioGeneralLogic.IsSoundMute();
            _isCVMute = AudioGeneralLogic.IsCVMute();

            _backGroundMusic = Object.Instantiate(Resources.Load(AudioData.BGM_RESOURCE_PATH[_backGroundMusicID]) as GameObject);

            _backGroundMusicAudioSource = (AudioSource)_backGroundMusic.GetComponent(typeof(AudioSource));

            _backGroundMusicAudioSource.loop = true;
        }

        public virtual void StartBGM()
        {
            // The flag is set only in the constructor, from AudioGeneralLogic.IsMusicMute, which
            // returns false, so this call always plays.
            if(!_isMusicMute)
            {
                _backGroundMusicAudioSource.Play();
            }
        }

        public virtual void StopBGM()
        {
            if(_backGroundMusicAudioSource.isPlaying)
            {
                _backGroundMusicAudioSource.Stop();
            }
        }

        public virtual void Core()
        {
            if(MonoBasicLevel.levelManager.IsPause() || MonoBasicLevel.levelManager.IsEnd())
            {
                if(_backGroundMusicAudioSource.volume != AudioData.BGM_PAUSE_VOLUME)
                {
                    _backGroundMusicAudioSource.volume = AudioData.BGM_PAUSE_VOLUME;
                }
                return;
            }

            // Restores volume only when it is exactly the pause value: after a pause, 0.2 goes
            // back to 1, while any other volume set elsewhere is left alone.
            if(_backGroundMusicAudioSource.volume == AudioData.BGM_PAUSE_VOLUME)
            {
                _backGroundMusicAudioSource.volume = 1f;
            }
        }

        public virtual void SetMusicMute(bool isMute)
        {
        }

        public virtual void SetSoundMute(bool isMute)
        {
        }
    }
}
