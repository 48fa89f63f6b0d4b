/// <summary>
/// The arena screen; it keeps the kind of arena chosen in the arena lobby.
/// </summary>
public class GameArenaState : GameState
{
    private string m_arenaKind;

    public string ArenaKind
    {
        get { return m_arenaKind; }
        set { m_arenaKind = value; }
    }
}
