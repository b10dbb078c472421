using System;
using System.Collections.Generic;

namespace ZG
{
    /// <summary>
    /// The level's dialogs in the HUD: the end dialog, the charge dialog (buy a revive or give up)
    /// and the infinite mode's buff dialog. A dialog shows at z 0 and hides at CAMERA_INVISIBLE_Z; its
    /// buttons read the touches while it shows.
    /// </summary>
    [Serializable]
    public class InLevelUIManager
    {
        [NonSerialized] public static string INFINITE_DIALOG_RESOURCE_PATH = "InLevelUI/InfiniteDialog";
        /// <summary>The bank offer the charge dialog's buy button asks for when hard coin is short.</summary>
        [NonSerialized] public static int CHARGE_BANK_ID = 1;

        private readonly LevelEndDialog _endDialog;
        private readonly Transform _chargeDialog;
        private readonly LevelChargeBuyButton _buyButton;
        private readonly LevelChargeCancelButton _cancelButton;
        private readonly List<InfiniteButton> _infiniteButtons = new List<InfiniteButton>();

        public InLevelUIManager()
        {
            _endDialog = new LevelEndDialog();
            _endDialog.Hide();
            _chargeDialog = ((GameObject)Object.Instantiate(Resources.Load(InLevelUIData.IN_LEVEL_CHARGE_DIALOG_RESOURCE_PATH))).transform;
            _buyButton = new LevelChargeBuyButton(_chargeDialog.Find("BuyButton"));
            _cancelButton = new LevelChargeCancelButton(_chargeDialog.Find("CancelButton"));
            SetShown(_chargeDialog, false);
        }

        public virtual void ShowEnd(int status, int addEXP, int addSoftCoin, int comboEXP)
        {
            _endDialog.SetInfo(status, addEXP, addSoftCoin, comboEXP);
            _endDialog.Show();
        }

        /// <summary>Offers a revive; without the hard coin for it the buy button first asks the bank.</summary>
        public virtual void ShowCharge(int reviveCost)
        {
            _buyButton.SetBankID(PlayerGeneralLogic.GetHardCoinNum() < reviveCost ? CHARGE_BANK_ID : 0);
            SetShown(_chargeDialog, true);
        }

        public virtual void ResumeFromCharge()
        {
            SetShown(_chargeDialog, false);
        }

        /// <summary>One button per buff of the supply, in the dialog's Button1, Button2, ...</summary>
        public virtual void ShowInfinite(List<InfiniteBuffMeta> buffList)
        {
            var dialog = (GameObject)Object.Instantiate(Resources.Load(INFINITE_DIALOG_RESOURCE_PATH));
            dialog.name = "InfiniteDialog";
            for (int i = 0; i < buffList.Count; i++)
            {
                _infiniteButtons.Add(new InfiniteButton(dialog.transform.Find("Button" + (i + 1)), buffList[i]));
            }
        }

        public virtual void ResumeFromInfinite()
        {
            _infiniteButtons.Clear();
        }

        public virtual void Core()
        {
            if (_endDialog.IsShow())
            {
                _endDialog.Core();
            }
            _buyButton.Core();
            _cancelButton.Core();
            foreach (InfiniteButton button in _infiniteButtons.ToArray())
            {
                button.Core();
            }
        }

        private static void SetShown(Transform dialog, bool shown)
        {
            Vector3 p = dialog.position;
            dialog.position = new Vector3(p.x, p.y, shown ? 0 : GlobalVars.CAMERA_INVISIBLE_Z);
        }
    }
}
