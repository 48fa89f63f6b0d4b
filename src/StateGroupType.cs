/// <summary>
/// Groups of a StateManager; each group has its own current state.
/// </summary>
public enum StateGroupType
{
    Game,
    Character,
    AI,
}
