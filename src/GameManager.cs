/// <summary>
/// In-run prompts of a multiplayer game.
/// </summary>
public class GameManager
{
    private static GameManager _instance;

    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The fallen player is offered a revive while teammates play on: a continue, coins or a purchase.
    /// </summary>
    public void ShowContinueInGame_multi()
    {
        GameUI.reviveFlag = true;
        PopupPurchase_ContinueInGame.Instance.Show();
    }
}
