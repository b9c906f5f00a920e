using UnityEngine;

/// <summary>
/// The match being played, kept across scenes: mode, fighters, map and result.
/// </summary>
public class GameManager : SingletonMono<GameManager>
{
    public GameMode gameMode;
    /// <summary>
    /// Fighter config record indexes of the player and the opponent.
    /// </summary>
    public int player;
    public int npc;
    public int map;

    public bool isWin;
    public bool isPrefectWin;
    /// <summary>
    /// Bonus zeni earned in the match: 5 for each opponent beaten without a hit taken.
    /// </summary>
    public float totalBonus;
    public int enemyBeaten;
    /// <summary>
    /// False once the match ends for the menu; ChangeScene then goes back to the menu.
    /// </summary>
    public bool isPlaying;

    public void OnPlay()
    {
        ResetNewMatch();
        ViewManager.SwitchView(ViewIndex.PrepareFightView);
    }

    /// <summary>
    /// 20 zeni for each opponent beaten.
    /// </summary>
    public int GetZenieReward()
    {
        return 20 * enemyBeaten;
    }

    public void ClearToMenu()
    {
        isPlaying = false;
        ClearResult();
    }

    /// <summary>
    /// The same player against a new opponent.
    /// </summary>
    public void ResetNewMatch()
    {
        ResetVernusMatch();
        npc = PickOpponent();
    }

    /// <summary>
    /// The same pair again.
    /// </summary>
    public void ResetVernusMatch()
    {
        isPlaying = true;
        ClearResult();
    }

    /// <summary>
    /// A random fighter other than the player.
    /// </summary>
    public int PickOpponent()
    {
        int pick = Random.Range(0, ConfigDataManager.configFighter.records.Count - 1);
        return pick >= player ? pick + 1 : pick;
    }

    private void ClearResult()
    {
        isWin = false;
        isPrefectWin = false;
        totalBonus = 0;
        enemyBeaten = 0;
    }
}
