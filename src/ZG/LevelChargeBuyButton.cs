/*
 * Implements the buy button of the in-level charge dialog. Pressing it plays a click sound.
 * Activating it tries to buy hard coin for the bank ID last passed to SetBankID, closes the charge
 * dialog and resumes the level, then tries to buy a revive priced by the player's revive time.
 */
using System.Text.Json;
using Godot;
using ZG;

namespace ZG {
    [System.Serializable]
    public class LevelChargeBuyButton : SimpleRectButtonBase
    {
        private int _bankID;

        public LevelChargeBuyButton(Transform buttonTrans) : base(buttonTrans.Find("DialogButtonUp"), buttonTrans.Find("DialogButtonDown"), (int)InLevelUIData.LEVEL_PAUSE_DIALOG_QUIT_BUTTON_SIZE.x, (int)InLevelUIData.LEVEL_PAUSE_DIALOG_QUIT_BUTTON_SIZE.y)
        {
            CommonMenuUIData.SetupStoreButtonText(buttonTrans.Find("DialogButtonText"), CommonMenuUIData.BUY_BUTTON_TEXT_ID);

            // Zero means no bank is chosen, so activation skips the purchase until SetBankID is
            // called.
            _bankID = 0;
        }

        public virtual void SetBankID(int bankID)
        {
            _bankID = bankID;
        }

        public override void OnActiveHandler()
        {
            // The && short-circuits, so a zero ID never reaches TryToBuyHardCoin, and both sounds
            // play only when the purchase succeeds.
            if (_bankID != 0 && BankGeneralLogic.TryToBuyHardCoin(_bankID))
            {
                MonoBasicLevel.levelManager.GetUIAudioManager().PlaySoundByID(AudioData.UI_GENERAL_BUY_SOUND_ID);
                MonoBasicLevel.levelManager.GetUIAudioManager().PlaySoundByID(AudioData.UI_CHARGE_FINISHED_SOUND_ID);
            }

            // The dialog closes and the level resumes whether or not the purchase succeeded.
            MonoBasicLevel.levelManager.GetInLevelUIManager().ResumeFromCharge();

            MonoBasicLevel.levelManager.LevelToResume();

            // A revive is attempted even after a failed purchase, with its cost derived from the
            // player's revive time.
            if (PossiveGeneralLogic.TryToBuyRevive(PossiveGeneralLogicData.GET_REVIVE_COST_HARDCOIN(MonoBasicLevel.levelManager.GetPlayer().GetReviveTime())))
            {
                MonoBasicLevel.levelManager.GetPlayer().PlayRevive(false);
            }
        }

        public override void OnDownHandler()
        {
            MonoBasicLevel.levelManager.GetUIAudioManager().PlaySoundByID(AudioData.UI_CLICK_SOUND_ID);
        }
    }
}
