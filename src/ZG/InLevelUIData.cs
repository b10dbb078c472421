/*
 * Holds the in-level UI settings as public static fields: resource paths for the camera, FPS
 * indicator, HUD parts, dialogs and HP bars, plus radii, button sizes and an iPad scale factor.
 * Because every field is static and not readonly, each value is shared by the whole program, and
 * any code may reassign it at runtime. BUTTON_WEAPON_TEXTURE_UV is a flat array read in groups of
 * four Vector2 corners, so group n sits at entries 4n to 4n+3. Group 0 is all zeros. Each later
 * group uses two u values and two v values.
 */
using System;

using UnityEngine;

using Light.GUIFramework;
using Light.GUIFramework.SimpleUI;

using MUFrameWork;

namespace ZG
{
    // ----------------------------------------------------
    // 游戏界面通用逻辑相关的属性类
    // ----------------------------------------------------     
    [Serializable()] 
    public class InLevelUIData
    {
        // 主摄像机所需的资源加载路径
        [NonSerialized()]
        public static string MAIN_CAMERA_RESOURCE_PATH = "Common/BasicCamera";

        // FPS刷新组件所需资源路径
        [NonSerialized()]
        public static string FPS_INDICATOR_RESOURCE_PATH = "Miscs/FPSIndicator"; 

        // 功能按钮的体积最大尺寸
        [NonSerialized()]
        public static int FUNCTION_BUTTON_RADIUS = 75;

        // 按下摇杆Button的最大距离
        [NonSerialized()]
        public static int STICK_BUTTON_DOWN_RADIUS = 320;

        // 离开摇杆Button的最大距离
        [NonSerialized()]
        public static int STICK_BUTTON_LEAVE_RADIUS = 500;   
        
        // 游戏界面相关对象资源加载路径
        [NonSerialized()]
        public static string IN_LEVEL_UI_RESOURCE_PATH = "InLevelUI/InLevelUI";

        // 游戏界面中HP条资源的加载路径
        [NonSerialized()]
        public static string IN_LEVEL_HP_BAR_RESOURCE_PATH = "InLevelUI/HPBar";

         // 游戏界面中Ammo显示资源的加载路径
        [NonSerialized()]
        public static string IN_LEVEL_AMMO_RESOURCE_PATH = "InLevelUI/AmmoUI"; 
        
        // 游戏界面中Kill条显示资源的加载路径
        [NonSerialized()]
        public static string IN_LEVEL_KILL_RESOURCE_PATH = "InLevelUI/KillUI";

        // 游戏界面武器按钮资源的加载路径
        [NonSerialized()]
        public static string IN_LEVEL_BUTTON_WEAPON_RESOURCE_PATH = "InLevelUI/ButtonWeapon";

        // 游戏界面HeadText资源的加载路径
        [NonSerialized()]
        public static string IN_LEVEL_HEAD_TEXT_RESOURCE_PATH = "InLevelUI/HeadText";       
        
        // 游戏界面ScoreText资源的加载路径
        [NonSerialized()]
        public static string IN_LEVEL_SCORE_TEXT_RESOURCE_PATH = "InLevelUI/ScoreText"; 
        
        // 游戏界面中Pause Dialog的资源加载路径
        [NonSerialized()]
        public static string IN_LEVEL_PAUSE_DIALOG_RESOURCE_PATH = "InLevelUI/LevelPauseDialog";

        // 游戏界面中游戏结束面板的加载路径
        [NonSerialized()]
        public static string IN_LEVEL_END_DIALOG_RESOURCE_PATH = "InLevelUI/LevelEndDialog";

        // 游戏界面结束面板对应按钮的显示尺寸定义
        [NonSerialized()]
        public static Vector2 LEVEL_END_DIALOG_BUTTON_SIZE = new Vector2(223, 100);

        // 游戏界面中充值面板的加载路径
        [NonSerialized()]
        public static string IN_LEVEL_CHARGE_DIALOG_RESOURCE_PATH = "InLevelUI/LevelChargeDialog";        

        // 游戏界面暂停面板对应按钮的显示尺寸定义     
        [NonSerialized()]
        public static Vector2 LEVEL_PAUSE_DIALOG_RESUME_BUTTON_SIZE = new Vector2(223, 100);

        /// <summary>
        /// Sets the size of the quit button in the pause dialog. It has the same 223 by 100 value
        /// as the resume button and the level-end button, but it is a separate field, so changing
        /// one of them leaves the others as they are. The two joystick radii also differ: 320 is
        /// the limit for pressing the stick and 500 is the limit for leaving it. Code that reads
        /// them must not swap the two.
        /// </summary>
        [NonSerialized()]
        public static Vector2 LEVEL_PAUSE_DIALOG_QUIT_BUTTON_SIZE = new Vector2(223, 100);

        // 游戏界面中暂停按钮的显示尺寸定义
        [NonSerialized()]
        public static Vector2 LEVEL_PAUSE_BUTTON_SIZE = new Vector2(100, 100);

        // 游戏界面武器按钮资源对应的UV定义
        [NonSerialized()]
        public static Vector2[] BUTTON_WEAPON_TEXTURE_UV =
        {
            new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f), new Vector2(0f, 0f),
            new Vector2(0.001953125f, 0.84375f), new Vector2(0.19726562f, 0.84375f), new Vector2(0.001953125f, 0.9980469f), new Vector2(0.19726562f, 0.9980469f),            
            new Vector2(0.19921875f, 0.84375f), new Vector2(0.39453125f, 0.84375f), new Vector2(0.19921875f, 0.9980469f), new Vector2(0.39453125f, 0.9980469f),
            new Vector2(0.39648438f, 0.84375f), new Vector2(0.5917969f, 0.84375f), new Vector2(0.39648438f, 0.9980469f), new Vector2(0.5917969f, 0.9980469f),
            new Vector2(0.59375f, 0.84375f), new Vector2(0.7890625f, 0.84375f), new Vector2(0.59375f, 0.9980469f), new Vector2(0.7890625f, 0.9980469f),
            new Vector2(0.7910156f, 0.84375f), new Vector2(0.9863281f, 0.84375f), new Vector2(0.7910156f, 0.9980469f), new Vector2(0.9863281f, 0.9980469f), 
            
            new Vector2(0.001953125f, 0.6875f), new Vector2(0.19726562f, 0.6875f), new Vector2(0.001953125f, 0.8417969f), new Vector2(0.19726562f, 0.8417969f),
            new Vector2(0.19921875f, 0.6875f), new Vector2(0.39453125f, 0.6875f), new Vector2(0.19921875f, 0.8417969f), new Vector2(0.39453125f, 0.8417969f),
            new Vector2(0.39648438f, 0.6875f), new Vector2(0.5917969f, 0.6875f), new Vector2(0.39648438f, 0.8417969f), new Vector2(0.5917969f, 0.8417969f),
            new Vector2(0.59375f, 0.6875f), new Vector2(0.7890625f, 0.6875f), new Vector2(0.59375f, 0.8417969f), new Vector2(0.7890625f, 0.8417969f),
            new Vector2(0.7910156f, 0.6875f), new Vector2(0.9863281f, 0.6875f), new Vector2(0.7910156f, 0.8417969f), new Vector2(0.9863281f, 0.8417969f),

            new Vector2(0.001953125f, 0.53125f), new Vector2(0.19726562f, 0.53125f), new Vector2(0.001953125f, 0.6855469f), new Vector2(0.19726562f, 0.6855469f),
            new Vector2(0.19921875f, 0.53125f), new Vector2(0.39453125f, 0.53125f), new Vector2(0.19921875f, 0.6855469f), new Vector2(0.39453125f, 0.6855469f),
            new Vector2(0.39648438f, 0.53125f), new Vector2(0.5917969f, 0.53125f), new Vector2(0.39648438f, 0.6855469f), new Vector2(0.5917969f, 0.6855469f),
            new Vector2(0.59375f, 0.53125f), new Vector2(0.7890625f, 0.53125f), new Vector2(0.59375f, 0.6855469f), new Vector2(0.7890625f, 0.6855469f),
            new Vector2(0.7910156f, 0.53125f), new Vector2(0.9863281f, 0.53125f), new Vector2(0.7910156f, 0.6855469f), new Vector2(0.9863281f, 0.6855469f),
             
            new Vector2(0.001953125f, 0.375f), new Vector2(0.19726562f, 0.375f), new Vector2(0.001953125f, 0.5292969f), new Vector2(0.19726562f, 0.5292969f),
            new Vector2(0.19921875f, 0.375f), new Vector2(0.39453125f, 0.375f), new Vector2(0.19921875f, 0.5292969f), new Vector2(0.39453125f, 0.5292969f),
            new Vector2(0.39648438f, 0.375f), new Vector2(0.5917969f, 0.375f), new Vector2(0.39648438f, 0.5292969f), new Vector2(0.5917969f, 0.5292969f),
            new Vector2(0.59375f, 0.375f), new Vector2(0.7890625f, 0.375f), new Vector2(0.59375f, 0.5292969f), new Vector2(0.7890625f, 0.5292969f),
            new Vector2(0.7910156f, 0.375f), new Vector2(0.9863281f, 0.375f), new Vector2(0.7910156f, 0.5292969f), new Vector2(0.9863281f, 0.5292969f),           

            new Vector2(0.001953125f, 0.21875f), new Vector2(0.19726562f, 0.21875f), new Vector2(0.001953125f, 0.37304688f), new Vector2(0.19726562f, 0.37304688f),
            new Vector2(0.19921875f, 0.21875f), new Vector2(0.39453125f, 0.21875f), new Vector2(0.19921875f, 0.37304688f), new Vector2(0.39453125f, 0.37304688f),
            new Vector2(0.39648438f, 0.21875f), new Vector2(0.5917969f, 0.21875f), new Vector2(0.39648438f, 0.37304688f), new Vector2(0.5917969f, 0.37304688f),
            new Vector2(0.59375f, 0.21875f), new Vector2(0.7890625f, 0.21875f), new Vector2(0.59375f, 0.37304688f), new Vector2(0.7890625f, 0.37304688f),
            new Vector2(0.7910156f, 0.21875f), new Vector2(0.9863281f, 0.21875f), new Vector2(0.7910156f, 0.37304688f), new Vector2(0.9863281f, 0.37304688f),

            new Vector2(0.001953125f, 0.0625f), new Vector2(0.19726562f, 0.0625f), new Vector2(0.001953125f, 0.21679688f), new Vector2(0.19726562f, 0.21679688f),
            new Vector2(0.19921875f, 0.0625f), new Vector2(0.39453125f, 0.0625f), new Vector2(0.19921875f, 0.21679688f), new Vector2(0.39453125f, 0.21679688f),
            new Vector2(0.39648438f, 0.0625f), new Vector2(0.5917969f, 0.0625f), new Vector2(0.39648438f, 0.21679688f), new Vector2(0.5917969f, 0.21679688f)
        };

        // 游戏界面中精英NPC的HP条资源的加载路径
        [NonSerialized()]
        public static string IN_LEVEL_ELITE_NPC_HP_BAR_RESOURCE_PATH = "Effect/Elite/EliteHPBar";
        
        // 游戏界面中远程玩家HP条资源的加载路径
        [NonSerialized()]
        public static string IN_LEVEL_REMOTE_PLAYER_HP_BAR_RESOURCE_PATH = "Player/RemotePlayerHPBar";

        // iPad下显示界面的整体缩放比例
        [NonSerialized()]
        public static float IPAD_UI_SCALE = 0.8f;        

        /// <summary>
        /// The class declares only static members, so an instance made here carries no state. Every
        /// value above is reached through the type name and does not depend on this object.
        /// </summary>
        public InLevelUIData() { }
    }
}
