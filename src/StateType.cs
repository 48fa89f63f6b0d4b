/// <summary>
/// The states of all groups in one enum; StateManager finds a state by its group and this value.
/// </summary>
public enum StateType
{
    // Game
    GameLogo,
    GameMenu,
    GameLobby,
    GamePlay,
    GamePrologue,
    GameShop,
    GameOption,
    GameArenaLobby,
    GameArena,
    GameReload,

    // Character
    Idle,
    Move,
    Attack,
    BackAttack,
    Avoid,
    ChangeWeapon,
    Skill,
    Damaged,
    SpecialDamaged,
    Dead,

    // AI
    AIIdle,
    AIApproach,
}
