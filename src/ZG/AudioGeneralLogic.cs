/*
 * Front end for audio and voice settings, backed by GameOptions. Init deletes the four _keyList
 * keys from LanraRaGameData if present, then rebuilds AudioData's voice paths from the stored
 * voice state. SetCVState validates a state, stores it and rebuilds the paths in one step. The
 * music, sound and voice mute queries always return false.
 */
using System;

namespace ZG
{
    [Serializable]
    public class AudioGeneralLogic
    {
        [NonSerialized]
        private static int _keyNum = 4;

        /// <summary>
        /// _keyNum must equal this list's length, since Init loops up to _keyNum rather than the
        /// array length.
        /// </summary>
        [NonSerialized]
        private static string[] _keyList = new string[]
        {
            "IS_MUSIC_MUTE",
            "IS_SOUND_MUTE",
            "IS_BLOOD_OFF",
            "IS_CV_MUTE"
        };

        /// <summary>
        /// Voice states run from 1 to 4, with CV_OPTIONS_COUNT equal to the highest one; SetCVState
        /// rejects any value outside that range.
        /// </summary>
        [NonSerialized]
        public static int CV_MUTE = 1;

        [NonSerialized]
        public static int CV_CHINESE = 2;

        [NonSerialized]
        public static int CV_JAPANESE = 3;

        [NonSerialized]
        public static int CV_ORGINAL_JAPANESE = 4;

        [NonSerialized]
        public static int CV_OPTIONS_COUNT = 4;

        /// <summary>
        /// Must run before AudioData's voice arrays are read, since they stay null until
        /// AudioData.SetCVState fills them.
        /// </summary>
        public static void Init()
        {
            for (int i = 0; i < _keyNum; i++)
            {
                if (LanraRaGameData.GetInstance().HasKey(_keyList[i]))
                {
                    LanraRaGameData.GetInstance().RemoveKey(_keyList[i]);
                }
            }

            AudioData.SetCVState(AudioGeneralLogic.GetCVState());
        }

        public static void Save()
        {
            GameOptions.Save();
        }

        public static void DeleteAll()
        {
        }

        public static bool IsMusicMute()
        {
            return false;
        }

        public static void SetMusicMute(bool isMute)
        {
        }

        public static bool IsSoundMute()
        {
            return false;
        }

        public static void SetSoundMute(bool isMute)
        {
        }

        public static bool IsBloodOff()
        {
			return ! GameOptions.ShowBlood;
        }

        public static void SetBloodOff(bool isOff)
        {
			GameOptions.Set("showBlood", !isOff, true);
        }

        public static int GetDefaultCVState()
        {
			// Returns only CV_CHINESE or CV_JAPANESE, never CV_MUTE or CV_ORGINAL_JAPANESE.
			if(GlobalVars.GAME_LANGUAGE == GlobalVars.LANGUAGE_CN)
			{
				return CV_CHINESE;
			}

			return CV_JAPANESE;
        }

        public static bool IsCVMute()
        {
            return false;
        }

        public static void SetCVState(int state)
        {
            // Accepts 1 to 4: with CV_OPTIONS_COUNT at 4, a state of 0 or 5 throws.
            if (state <= 0 || state >= CV_OPTIONS_COUNT + 1)
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }

            // CV_MUTE returns without storing anything, so both the saved language and the current
            // paths stay as they were.
            if (state == CV_MUTE)
            {
                return;
            }
            
            GameOptions.Set("voiceLanguage", GameOptions.VoiceLanguageForCVState(state), true); 
            AudioData.SetCVState(state);
        }

        public static int GetCVState()
        {
            return GameOptions.CVState;
        }
    }
}
