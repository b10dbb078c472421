/*
 * Holds static resource paths, IDs and tuning values for music, weapon, NPC, item, UI and voice
 * sounds, all shared as static fields. Most paths are fixed strings. The voice groups and the last
 * ten UI entries start as arrays of nulls. SetCVState fills them by joining one of three
 * voice-folder prefixes to each file-name entry, so it must run before those arrays are read and
 * again whenever the voice language changes. AudioGeneralLogic.Init and
 * AudioGeneralLogic.SetCVState are the callers shown. Music IDs index the two parallel BGM arrays.
 */
using System;
using UnityEngine;

namespace ZG
{

    [System.Serializable]
    public class AudioData
    {
        /// <summary>
        /// Equals the highest music ID, not the array length. BGM_RESOURCE_PATH has seven entries
        /// because index 0 holds no path, so usable IDs run from 1 to 6.
        /// </summary>
        [NonSerialized]
        public static int BACKGROUND_MUSIC_NUM = 6;
        /// <summary>
        /// Music IDs are positions in BGM_RESOURCE_PATH and BGM_GAME_OBJECT_NAME, and AudioManager
        /// loads the prefab at that index, so these numbers must stay in step with both arrays.
        /// </summary>
        [NonSerialized]
        public static int BGM_SHOP = 1;
        [NonSerialized]
        public static int BGM_1 = 2;
        [NonSerialized]
        public static int BGM_2 = 3;
        [NonSerialized]
        public static int BGM_3 = 4;
        [NonSerialized]
        public static int BGM_1_BANG = 5;
        [NonSerialized]
        public static int BGM_SONG_3 = 6;

        /// <summary>
        /// Resources.Load paths for music prefabs, indexed by the BGM_ IDs above. The prefab must
        /// carry an AudioSource, since AudioManager reads that component from the instance right
        /// after instantiating it.
        /// </summary>
        [NonSerialized]
        public static string[] BGM_RESOURCE_PATH = new string[]
        {
		    "",
		    "Audio/Music/BGM_SHOP",
            "Audio/Music/BGM_1",
            "Audio/Music/BGM_2",
            "Audio/Music/BGM_3",
            "Audio/Music/BGM_1_BANG",
            "Audio/Music/BGM_SONG_3"
	    };

        /// <summary>
        /// Parallel to BGM_RESOURCE_PATH: entry i names the same music as path i, so both arrays
        /// must be edited together and keep the same order and length.
        /// </summary>
        [NonSerialized]
        public static string[] BGM_GAME_OBJECT_NAME = new string[]
        {
            "",
            "BGM_SHOP",
            "BGM_1",
            "BGM_2",
            "BGM_3",
            "BGM_1_BANG",
            "BGM_SONG_3"
        };

        /// <summary>
        /// AudioManager.Core sets the music volume to this while the level is paused or ended. It
        /// compares against this value with exact equality to decide when to restore full volume,
        /// so any other code that sets the music to exactly this value would also be restored to 1
        /// on the next unpaused call.
        /// </summary>
        [NonSerialized]
        public static float BGM_PAUSE_VOLUME = 0.2f;
        /// <summary>
        /// Single-sound paths for weapon events; each is a Resources path relative to a Resources
        /// folder, without a file extension.
        /// </summary>
        [NonSerialized]
        public static string WEAPON_READY_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/WeaponReady";

        [NonSerialized]
        public static string WEAPON_EMPTY_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/FireEmpty";

        [NonSerialized]
        public static string SNIPER_UP_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/SniperUp";

        [NonSerialized]
        public static string SNIPER_AIMED_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/SniperAimed";

        [NonSerialized]
        public static string RPG_EXPLODE_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/RPGExplode";

        [NonSerialized]
        public static string FREEZE_EXPLODE_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/FreezeExplode";

        [NonSerialized]
        public static string ZIGZAW_IDLE_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/ChainsawIdleLoop";
        
        [NonSerialized]
        public static string ZIGZAW_SWITCH_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/ChainsawRev";

        [NonSerialized]
        public static string STICK_HIT_2_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/StickHit2";

        [NonSerialized]
        public static string BLADE_HIT_2_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/BladeHit2";
       
        [NonSerialized]
        public static string NEAR_WAVE_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/NearWeaponWave";
        
        [NonSerialized]
        public static string THROW_ABANDON_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/ThrowAbandon";

        [NonSerialized]
        public static string THROW_A_EXPLODE_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/ThrowAExplode";

        [NonSerialized]
        public static string THROW_D_EXPLODE_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/ThrowDExplode";

        [NonSerialized]
        public static string THROW_A_LOOP_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/ThrowALoop";

        [NonSerialized]
        public static string THROW_B_LOOP_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/ThrowBLoop";

        /// <summary>
        /// Firing sound per weapon slot, addressed by position, so its 29 entries must stay in slot
        /// order and inserting one shifts every later slot. Several slots repeat a path so that
        /// weapons of one kind share a sound; for example, entries 1 to 3 are all PistolFire and
        /// entries 24 to 28 are all ThrowFire.
        /// </summary>
        [NonSerialized]
        public static string[] WEAPON_FIRE_SOUND_RESOURCE_PATH = new string[]
        {
            "Audio/Sound/Player/Weapons/StickHit1",
            "Audio/Sound/Player/Weapons/PistolFire",
            "Audio/Sound/Player/Weapons/PistolFire",
            "Audio/Sound/Player/Weapons/PistolFire",
            "Audio/Sound/Player/Weapons/ShotgunFire",
            "Audio/Sound/Player/Weapons/ShotgunFire",
            "Audio/Sound/Player/Weapons/ShotgunFire",
            "Audio/Sound/Player/Weapons/AutogunFire",
            "Audio/Sound/Player/Weapons/AutogunFire",
            "Audio/Sound/Player/Weapons/AutogunFire",
            "Audio/Sound/Player/Weapons/SniperFire",
            "Audio/Sound/Player/Weapons/SniperFire",
            "Audio/Sound/Player/Weapons/SniperFire",
            "Audio/Sound/Player/Weapons/MagnumFire",
            "Audio/Sound/Player/Weapons/MinigunFire",
            "Audio/Sound/Player/Weapons/RPGFire",
            "Audio/Sound/Player/Weapons/RPGFire",
            "Audio/Sound/Player/Weapons/ChainsawLoop",
            "Audio/Sound/Player/Weapons/StickHit1",
            "Audio/Sound/Player/Weapons/BladeHit1",
            "Audio/Sound/Player/Weapons/BladeHit1",
            "Audio/Sound/Player/Weapons/ShotgunFire",
            "Audio/Sound/Player/Weapons/FreezeFire",
            "Audio/Sound/Player/Weapons/SprayFire", //spray
            "Audio/Sound/Player/Weapons/ThrowFire",
            "Audio/Sound/Player/Weapons/ThrowFire",
            "Audio/Sound/Player/Weapons/ThrowFire",
            "Audio/Sound/Player/Weapons/ThrowFire",
            "Audio/Sound/Player/Weapons/ThrowFire"
        };

        [NonSerialized]
        public static string REVIVE_EFFECT_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Characters/ReviveEffect";

        [NonSerialized]
        public static string UNTOUCH_EFFECT_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Characters/UntouchEffect";
        
        [NonSerialized]
        public static string MT_EFFECT_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Characters/MTEffect";
        
        [NonSerialized]
        public static string CHAOS_EFFECT_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Characters/ChaosEffect";

        [NonSerialized]
        public static string HALT_EFFECT_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Characters/HaltEffect";
        [NonSerialized]
        public static string NPC_BOMB_EFFECT_SOUND_RESOURCE_PATH = "Audio/Sound/NPC/NPCBombExplode";

        [NonSerialized]
        public static string NPC_THROW_EXPLODE_SOUND_RESOURCE_PATH = "Audio/Sound/NPC/NPCThrowExplode";

        [NonSerialized]
        public static string NPC_THROW_SOUND_RESOURCE_PATH = "Audio/Sound/NPC/NPCThrow";

        [NonSerialized]
        public static string NPC_DIE_SOUND_RESOURCE_PATH = "Audio/Sound/NPC/NPCDie";

        /// <summary>
        /// Reuses the player RPGExplode file rather than one from the NPC folder, so replacing that
        /// file changes both the RPG and the NPC explosion sound.
        /// </summary>
        [NonSerialized]
        public static string NPC_EXPLODE_SOUND_RESOURCE_PATH = "Audio/Sound/Player/Weapons/RPGExplode";

        [NonSerialized]
        public static string NPC_BORN_SOUND_RESOURCE_PATH = "Audio/Sound/NPC/NPCBorn";

        [NonSerialized]
        public static string NPC_BITE_SOUND_RESOURCE_PATH = "Audio/Sound/NPC/NPCBite";

        [NonSerialized]
        public static string NPC_ARROW_SHOOT_SOUND_RESOURCE_PATH = "Audio/Sound/NPC/ArrowShot";
        
        [NonSerialized]
        public static string NPC_BOW_DRAW_SOUND_RESOURCE_PATH = "Audio/Sound/NPC/BowDraw";
        
        [NonSerialized]
        public static string NPC_SWORD_WAVE_SOUND_RESOURCE_PATH = "Audio/Sound/NPC/SwordWave";
        [NonSerialized]
        public static string CONTAINER_EXPLODE_SOUND_RESOURCE_PATH = "Audio/Sound/Item/ItemExplode";

        /// <summary>
        /// Sound per pickup slot, addressed by position. Only slots 2, 3, 4, 9 and 10 point into
        /// Audio/Sound/Item; slots 3 and 9 share the Money file and slots 2 and 10 share the Ammo
        /// file. The other slots hold the literal text "Unused", which is not a path under Audio/.
        /// </summary>
        [NonSerialized]
        public static string[] GOOD_ACTIVE_SOUND_RESOURCE_PATH = new string[]
        {
            "Unused",
            "Unused",
            "Audio/Sound/Item/Ammo",
            "Audio/Sound/Item/Money",
            "Audio/Sound/Item/Medic",
            "Unused",
            "Unused",
            "Unused",
            "Unused",
            "Audio/Sound/Item/Money",
            "Audio/Sound/Item/Ammo"
        };
        /// <summary>
        /// SetCVState chooses one of these three folder prefixes and joins it to every voice file
        /// name. Each prefix ends in a slash, so the join needs no separator.
        /// </summary>
        [NonSerialized]
        public static string CV_CN_PREFIX = "Audio/Sound/CV_CN/";

        [NonSerialized]
        public static string CV_JP_PREFIX = "Audio/Sound/CV_JP/";
        
        [NonSerialized]
        public static string CV_ORG_JP_PREFIX = "Audio/Sound/CV_ORG_JP/";
        //new npc 009, 10, 11
        [NonSerialized]
        public static int NEW_NPC_SOUND_NUM = 3;

        /// <summary>
        /// Each voice group below carries a count, a minimum interval and, for some groups, a play
        /// chance. These are plain values read by the code that plays the sounds.
        /// </summary>
        [NonSerialized]
        public static float NEW_NPC_SOUND_MIN_INTERVAL = 2.0f;

        [NonSerialized]
        public static float NEW_NPC_SOUND_PLAY_POSSIBILITY = 0.4f;

        /// <summary>
        /// Starts as three nulls and is filled by SetCVState. Its length must be at least that of
        /// the matching _FILE_NAME array, since the fill loop runs over the file-name length and
        /// would throw IndexOutOfRangeException on a longer list. The same holds for every voice
        /// path array below.
        /// </summary>
        [NonSerialized]
        public static string[] NEW_NPC_SOUND_RESOURCE_PATH = new string[3];

        /// <summary>
        /// Bare file names without a folder. With the Chinese prefix, entry 0 becomes
        /// "Audio/Sound/CV_CN/009".
        /// </summary>
        [NonSerialized]
        private static string[] NEW_NPC_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "009", "010", "011" };

        //new npc crowd 12, 13, 14
        [NonSerialized]
        public static int NEW_NPC_CROWD_SOUND_NUM = 3;

        [NonSerialized]
        public static float NEW_NPC_CROWD_SOUND_MIN_INTERVAL = 3.0f;

        [NonSerialized]
        public static float NEW_NPC_CROWD_SOUND_PLAY_POSSIBILITY = 0.7f;

        [NonSerialized]
        public static string[] NEW_NPC_CROWD_SOUND_RESOURCE_PATH = new string[3];

        [NonSerialized]
        private static string[] NEW_NPC_CROWD_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "012", "013", "014" };

        //combo 22~25
        [NonSerialized]
        public static int COMBO_SOUND_NUM = 4;

        [NonSerialized]
        public static float COMBO_SOUND_MIN_INTERVAL = 2.0f;

        /// <summary>
        /// Filled as the prefix plus "022" to "025"; with CV_JAPANESE, entry 0 is
        /// "Audio/Sound/CV_JP/022".
        /// </summary>
        [NonSerialized]
        public static string[] COMBO_SOUND_RESOURCE_PATH = new string[4];

        [NonSerialized]
        private static string[] COMBO_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "022", "023", "024", "025" };

        //player first hit
        [NonSerialized]
        public static int PLAYER_FIRST_HIT_SOUND_NUM = 4;

        [NonSerialized]
        public static float PLAYER_FIRST_HIT_SOUND_MIN_INTERVAL = 1.0f;

        [NonSerialized]
        public static string[] PLAYER_FIRST_HIT_SOUND_RESOURCE_PATH = new string[4];

        /// <summary>
        /// The first-hit names skip "018", which belongs to PLAYER_HIT below, so the two groups
        /// share no file.
        /// </summary>
        [NonSerialized]
        private static string[] PLAYER_FIRST_HIT_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "015", "016", "017", "019" };

        //player hit
        [NonSerialized]
        public static int PLAYER_HIT_SOUND_NUM = 3;

        [NonSerialized]
        public static float PLAYER_HIT_SOUND_MIN_INTERVAL = 1.5f;

        [NonSerialized]
        public static string[] PLAYER_HIT_SOUND_RESOURCE_PATH = new string[3];

        [NonSerialized]
        private static string[] PLAYER_HIT_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "018", "020", "021" };

        //player die
        [NonSerialized]
        public static int PLAYER_DIE_SOUND_NUM = 1;

        /// <summary>
        /// A one-element group still goes through the same fill loop in SetCVState, so its single
        /// slot stays null until that call.
        /// </summary>
        [NonSerialized]
        public static string[] PLAYER_DIE_SOUND_RESOURCE_PATH = new string[1];

        [NonSerialized]
        private static string[] PLAYER_DIE_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "035" };

        //player win
        [NonSerialized]
        public static int PLAYER_WIN_SOUND_NUM = 3;

        [NonSerialized]
        public static string[] PLAYER_WIN_SOUND_RESOURCE_PATH = new string[3];

        [NonSerialized]
        private static string[] PLAYER_WIN_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "032", "033", "034" };

        //player ammo empty
        [NonSerialized]
        public static int PLAYER_AMMO_EMPTY_SOUND_NUM = 1;

        [NonSerialized]
        public static float PLAYER_AMMO_EMPTY_SOUND_MIN_INTERVAL = 5.0f;

        [NonSerialized]
        public static string[] PLAYER_AMMO_EMPTY_SOUND_RESOURCE_PATH = new string[1];

        [NonSerialized]
        private static string[] PLAYER_AMMO_EMPTY_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "026" };

        //player ammo charge
        [NonSerialized]
        public static int PLAYER_AMMO_CHARGE_SOUND_NUM = 1;

        [NonSerialized]
        public static float PLAYER_AMMO_CHARGE_SOUND_MIN_INTERVAL = 5.0f;

        [NonSerialized]
        public static string[] PLAYER_AMMO_CHARGE_SOUND_RESOURCE_PATH = new string[1];

        [NonSerialized]
        private static string[] PLAYER_AMMO_CHARGE_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "027" };

        //player hp charge
        [NonSerialized]
        public static int PLAYER_HP_CHARGE_SOUND_NUM = 2;

        [NonSerialized]
        public static float PLAYER_HP_CHARGE_SOUND_MIN_INTERVAL = 5.0f;

        [NonSerialized]
        public static string[] PLAYER_HP_CHARGE_SOUND_RESOURCE_PATH = new string[2];

        [NonSerialized]
        private static string[] PLAYER_HP_CHARGE_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "028", "029" };

        //player pick money
        [NonSerialized]
        public static int PLAYER_PICK_MONEY_SOUND_NUM = 1;

        [NonSerialized]
        public static float PLAYER_PICK_MONEY_SOUND_MIN_INTERVAL = 5.0f;

        /// <summary>
        /// The pick-money and switch-weapon groups are the only player voice groups here that carry
        /// a play chance alongside their interval.
        /// </summary>
        [NonSerialized]
        public static float PLAYER_PICK_MONEY_SOUND_PLAY_POSSIBILITY = 0.3f;

        [NonSerialized]
        public static string[] PLAYER_PICK_MONEY_SOUND_RESOURCE_PATH = new string[1];

        [NonSerialized]
        private static string[] PLAYER_PICK_MONEY_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "030" };

        //player switch weapon
        [NonSerialized]
        public static int PLAYER_SWITCH_WEAPON_SOUND_NUM = 1;

        [NonSerialized]
        public static float PLAYER_SWITCH_WEAPON_SOUND_MIN_INTERVAL = 5.0f;

        [NonSerialized]
        public static float PLAYER_SWITCH_WEAPON_SOUND_PLAY_POSSIBILITY = 0.3f;

        [NonSerialized]
        public static string[] PLAYER_SWITCH_WEAPON_SOUND_RESOURCE_PATH = new string[1];

        [NonSerialized]
        private static string[] PLAYER_SWITCH_WEAPON_SOUND_RESOURCE_PATH_FILE_NAME = new string[] { "031" };

        /// <summary>
        /// Equals the length of both UI arrays. The IDs below run from 0 to 14 and index
        /// UI_SOUND_RESOURCE_PATH directly.
        /// </summary>
        [NonSerialized]
        public static int UI_SOUND_NUM = 15;
        
        [NonSerialized]
        public static int UI_BACK_SOUND_ID = 1;
        
        /// <summary>
        /// Has no initializer, so its value is 0 and it points at UIClick, the first entry of the
        /// UI table.
        /// </summary>
        [NonSerialized]
        public static int UI_CLICK_SOUND_ID;
        
        [NonSerialized]
        public static int UI_GENERAL_BUY_SOUND_ID = 2;

        [NonSerialized]
        public static int UI_WEAPON_EQUIP_SOUND_ID = 3;

        [NonSerialized]
        public static int UI_WEAPON_SWITCH_SOUND_ID = 4;

        /// <summary>
        /// IDs 5 to 14 fall in the voice-prefixed part of the UI table, so their sound follows the
        /// chosen voice language; for example, ID 5 becomes the prefix plus "004".
        /// </summary>
        [NonSerialized]
        public static int UI_ENTER_LEVEL_1_SOUND_ID = 5;

        [NonSerialized]
        public static int UI_ENTER_LEVEL_2_SOUND_ID = 6;

        [NonSerialized]
        public static int UI_ENTER_LEVEL_3_SOUND_ID = 7;

        [NonSerialized]
        public static int UI_CHANGE_DECORATOR_SOUND_ID = 8;

        [NonSerialized]
        public static int UI_CHANGE_COSTUME_SOUND_ID = 9;

        [NonSerialized]
        public static int UI_BUY_COSTUME_SOUND_ID = 10;

        [NonSerialized]
        public static int UI_NOT_CHARGE_SOUND_ID = 11;

        [NonSerialized]
        public static int UI_CHARGE_FINISHED_SOUND_ID = 12;

        [NonSerialized]
        public static int UI_REMIND_CHARGE_SOUND_ID = 13;
        
        [NonSerialized]
        public static int UI_PLEASE_CHARGE_SOUND_ID = 14;
        
        /// <summary>
        /// Holds fifteen nulls until SetCVState copies or builds every entry.
        /// </summary>
        [NonSerialized]
        public static string[] UI_SOUND_RESOURCE_PATH = new string[15];

        /// <summary>
        /// Entries 0 to 4 are complete resource paths that are copied unchanged, and entries 5 to
        /// 14 are voice file names that receive the voice prefix. The split at 5 is hard-coded in
        /// SetCVState, so a new full-path entry must go before index 5, with both loop bounds moved
        /// to match.
        /// </summary>
        [NonSerialized]
        private static string[] UI_SOUND_RESOURCE_PATH_FILE_NAME = new string[]
        {
            "Audio/Sound/UI/UIClick",
            "Audio/Sound/UI/UIBack",
            "Audio/Sound/UI/GeneralBuy",
            "Audio/Sound/UI/WeaponEquip",
            "Audio/Sound/UI/UIWeaponSwitch",
            "004",
            "005",
            "006",
            "007",
            "008",
            "036",
            "037",
            "038",
            "039",
            "040"
        };

        /// <summary>
        /// Rebuilds every voice-dependent path for a voice state defined in AudioGeneralLogic. Only
        /// CV_CHINESE and CV_JAPANESE select their own prefix; any other value, including
        /// CV_ORGINAL_JAPANESE and CV_MUTE, selects the CV_ORG_JP prefix. The method writes into
        /// the existing arrays rather than replacing them, so array references that callers already
        /// hold see the new paths. Repeated calls with the same state produce the same contents.
        /// </summary>
        public static void SetCVState(int state)
        {
            string prefix;
            
            if(state == AudioGeneralLogic.CV_CHINESE)
            {
                prefix = CV_CN_PREFIX;
            }
            else if(state == AudioGeneralLogic.CV_JAPANESE)
            {
                prefix = CV_JP_PREFIX;
            }
            else
            {
                prefix = CV_ORG_JP_PREFIX;
            }

            // Each loop bound comes from the file-name array, so a group's filled size is set by
            // its _FILE_NAME list, not by its _NUM constant.
            for(int i = 0; i < NEW_NPC_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                NEW_NPC_SOUND_RESOURCE_PATH[i] = prefix + NEW_NPC_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < NEW_NPC_CROWD_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                NEW_NPC_CROWD_SOUND_RESOURCE_PATH[i] = prefix + NEW_NPC_CROWD_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < COMBO_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                COMBO_SOUND_RESOURCE_PATH[i] = prefix + COMBO_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < PLAYER_FIRST_HIT_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                PLAYER_FIRST_HIT_SOUND_RESOURCE_PATH[i] = prefix + PLAYER_FIRST_HIT_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < PLAYER_HIT_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                PLAYER_HIT_SOUND_RESOURCE_PATH[i] = prefix + PLAYER_HIT_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < PLAYER_DIE_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                PLAYER_DIE_SOUND_RESOURCE_PATH[i] = prefix + PLAYER_DIE_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < PLAYER_WIN_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                PLAYER_WIN_SOUND_RESOURCE_PATH[i] = prefix + PLAYER_WIN_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < PLAYER_AMMO_EMPTY_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                PLAYER_AMMO_EMPTY_SOUND_RESOURCE_PATH[i] = prefix + PLAYER_AMMO_EMPTY_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < PLAYER_AMMO_CHARGE_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                PLAYER_AMMO_CHARGE_SOUND_RESOURCE_PATH[i] = prefix + PLAYER_AMMO_CHARGE_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < PLAYER_HP_CHARGE_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                PLAYER_HP_CHARGE_SOUND_RESOURCE_PATH[i] = prefix + PLAYER_HP_CHARGE_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < PLAYER_PICK_MONEY_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                PLAYER_PICK_MONEY_SOUND_RESOURCE_PATH[i] = prefix + PLAYER_PICK_MONEY_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            for (int i = 0; i < PLAYER_SWITCH_WEAPON_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                PLAYER_SWITCH_WEAPON_SOUND_RESOURCE_PATH[i] = prefix + PLAYER_SWITCH_WEAPON_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }

            // The first five UI entries are already full paths, so they are copied without a
            // prefix and do not change with the voice language.
            for (int i = 0; i < 5; i++)
            {
                UI_SOUND_RESOURCE_PATH[i] = UI_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }
            // For example, with CV_JAPANESE, entry 10 (UI_BUY_COSTUME_SOUND_ID) becomes
            // "Audio/Sound/CV_JP/036".
            for (int i = 5; i < UI_SOUND_RESOURCE_PATH_FILE_NAME.Length; i++)
            {
                UI_SOUND_RESOURCE_PATH[i] = prefix + UI_SOUND_RESOURCE_PATH_FILE_NAME[i];
            }
        }
    }

}
