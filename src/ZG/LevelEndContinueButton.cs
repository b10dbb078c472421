/*
 * Wraps the end dialog's up, down and text children as one button: pressing it plays the UI click,
 * and activating it loads the map scene that CoopSession names.
 */
using System;

namespace ZG
{
    /// <summary>The end dialog's continue button: it leaves the level for the map.</summary>
    [Serializable]
    public class LevelEndContinueButton : SimpleRectButtonBase
    {
        /// <summary>
        /// The size components are cast to int, so any fractional part of the end-dialog button
        /// size is dropped.
        /// </summary>
        public LevelEndContinueButton(Transform buttonTrans)
            : base(buttonTrans.Find("DialogButtonUp"), buttonTrans.Find("DialogButtonDown"), (int)InLevelUIData.LEVEL_END_DIALOG_BUTTON_SIZE.x, (int)InLevelUIData.LEVEL_END_DIALOG_BUTTON_SIZE.y)
        {
            CommonMenuUIData.SetupStoreButtonText(buttonTrans.Find("DialogButtonText"), CommonMenuUIData.CONTINUE_BUTTON_TEXT_ID);
        }

        public override void OnActiveHandler()
        {
            Application.LoadLevel(CoopSession.MapScene());
        }

        public override void OnDownHandler()
        {
            // Goes through MonoBasicLevel.levelManager, which the LevelManager constructor sets.
            MonoBasicLevel.levelManager.GetUIAudioManager().PlaySoundByID(AudioData.UI_CLICK_SOUND_ID);
        }
    }
}
