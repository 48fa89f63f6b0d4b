using UnityEngine;

/// <summary>
/// A screen of the game: enabling it loads the level named after its StateType (GameReload loads
/// GamePlay again, so a changed stage takes effect). The logo, shown once at the start, loads the
/// save data and the arena records and goes on to the menu after its display.
/// </summary>
public class GameState : State
{
    public float m_logoTime = 2.5f;

    private float m_time;

    public void OnEnable()
    {
        m_time = 0f;
        // The level's characters and items go with it, so the generator's pools forget them.
        GameObjectGenerator.Instance.Clear();
        Application.LoadLevel(StateType.GameReload == m_stateType ? StateType.GamePlay.ToString() : m_stateType.ToString());

        if (StateType.GameLogo != m_stateType) return;

        Main main = GetComponent<Main>();
        main.Load();
        main.LoadArenaRecord();
    }

    public void Update()
    {
        if (StateType.GameLogo != m_stateType) return;

        m_time += Time.deltaTime;
        if (m_time >= m_logoTime) m_stateManager.EnableState(StateGroupType.Game, StateType.GameMenu);
    }
}
