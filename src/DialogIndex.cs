/// <summary>
/// Dialogs that DialogManager spawns; None when no dialog is shown.
/// </summary>
public enum DialogIndex
{
    None,
    MessageDialog,
    ExitGameDialog,
    DailyLoginDialog,
    BuyZeniDialog,
    MessageWithOptionDialog,
    BuyDiamondDialog,
    BuyStarterPackDialog,
    YesNoDialog
}
