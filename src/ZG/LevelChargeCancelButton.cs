/*
 * Implements the cancel button of the in-level charge dialog. Activating it closes the dialog and
 * resumes the level without buying anything, in the same order as the buy button. Pressing it
 * plays the click sound.
 */
using System.Text.Json;
using Godot;
using ZG;

namespace ZG {
    [System.Serializable]
    public class LevelChargeCancelButton : SimpleRectButtonBase
    {
        public LevelChargeCancelButton(Transform buttonTrans) : base(buttonTrans.Find("DialogButtonUp"), buttonTrans.Find("DialogButtonDown"), (int)InLevelUIData.LEVEL_PAUSE_DIALOG_RESUME_BUTTON_SIZE.x, (int)InLevelUIData.LEVEL_PAUSE_DIALOG_RESUME_BUTTON_SIZE.y)
        {
            CommonMenuUIData.SetupStoreButtonText(buttonTrans.Find("DialogButtonText"), CommonMenuUIData.IN_LEVEL_CANCEL_TEXT_ID);
        }

        public override void OnActiveHandler()
        {
            MonoBasicLevel.levelManager.GetInLevelUIManager().ResumeFromCharge();

            MonoBasicLevel.levelManager.LevelToResume();
        }

        public override void OnDownHandler()
        {
            MonoBasicLevel.levelManager.GetUIAudioManager().PlaySoundByID(AudioData.UI_CLICK_SOUND_ID);
        }
    }
}
