using Godot;
using ZG;

/// <summary>
/// The store scene's root node (res://Assets/Scenes/Store/Store.tscn). The panels live in that
/// engine scene; this node applies, when the store is entered, the requests and debug switches set
/// before it joins the tree.
/// </summary>
public partial class StoreScreen : Node
{
    /// <summary>A request to show the bank first; entering the store consumes it.</summary>
    public static bool OpenBankOnEnter;

    /// <summary>Every passive skill, grade and the third weapon slot cost nothing for the rest of the run.</summary>
    public bool DebugAllItemsFree;

    /// <summary>Every locked passive skill can be bought, whatever the EXP level.</summary>
    public bool DebugUnlockPassives;

    public override void _Ready()
    {
        if (OpenBankOnEnter)
        {
            OpenBankOnEnter = false;
            // The bank panel of the store scene, shown over the others.
            var bank = GetNodeOrNull<CanvasItem>("%Bank");
            if (bank != null) bank.Visible = true;
        }

        if (DebugAllItemsFree)
        {
            // The prices are the loaded tables themselves, so the buying logic charges 0.
            for (int i = 1; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
            {
                PossiveGeneralLogicData.PRICE_SOFT[i] = 0;
                PossiveGeneralLogicData.PRICE_HARD[i] = 0;
                System.Array.Clear(PossiveGeneralLogicData.UPGRADE_PRICE_SOFT[i]);
                System.Array.Clear(PossiveGeneralLogicData.UPGRADE_PRICE_HARD[i]);
            }
            WeaponGeneralLogicData.WEAPON_SLOT_PRICE = 0;
        }

        if (DebugUnlockPassives)
        {
            // LOCKED becomes NOTBUY as if every unlock level were reached; bought skills stay.
            int[] state = PossiveGeneralLogic.GetPossiveStateList();
            for (int i = 1; i <= PossiveGeneralLogicData.POSSIVE_NUM; i++)
            {
                if (state[i] == PossiveGeneralLogicData.LOCKED)
                {
                    state[i] = PossiveGeneralLogicData.NOTBUY;
                }
            }
            PlayerPrefsX.SetIntArray("PossiveState", state);
            PossiveGeneralLogic.Save();
        }
    }
}
