/// <summary>
/// Chest screen (GameUI.ST_BOXSELECT). boxOpeningFlag is true while a chest is being opened; the
/// box guide waits for it.
/// </summary>
public class MenuController_Box : MenuAbstract
{
    public bool boxOpeningFlag = false;

    private static MenuController_Box _instance;
    public static MenuController_Box Instance
    {
        get { return _instance; }
    }

    public override void Awake()
    {
        base.Awake();
        _instance = this;
    }
}
