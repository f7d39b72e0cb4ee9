/// <summary>
/// The battle's main panel: the deploy bar at the bottom and gold, population and radar on top.
/// </summary>
public class GameUI : BaseUI
{
    public BottomBarUI bottomBarUI;
    public TopBarUI topBarUI;
}
