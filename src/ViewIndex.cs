/// <summary>
/// Screens that ViewManager spawns, in the order ViewManager.Init registers them.
/// </summary>
public enum ViewIndex
{
    EmptyView,
    MenuView,
    ArcadeView,
    VersusView,
    PrepareFightView,
    SettingView,
    CreditView,
    PauseView,
    HelpView,
    SelectModeView,
    ShopView,
    RewardView,
    IAPShopView,
    TutorialView,
    CasinoView
}
