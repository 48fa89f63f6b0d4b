using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one stage row on the play screen while enabled: the row's waves are spawned one after
/// another as the previous wave falls, then the boss; when the boss falls the stage is clear and
/// the row's clear event, when not "None", is sent to the screen. The save's play time counts
/// meanwhile.
/// </summary>
public class StageManager : MonoBehaviour
{
    private int             m_stageNumber;
    private StageProperty   m_property;
    private Character       m_player;
    private int             m_nextWave;
    private int             m_maxMonsterCount;
    private bool            m_isClear;
    private bool            m_dropGold = true;
    private bool            m_isPauseWave;
    private List<Character> m_monsters = new List<Character>();

    public int StageNumber
    {
        get { return m_stageNumber; }
        set { m_stageNumber = value; }
    }

    public StageProperty Property
    {
        get { return m_property; }
    }

    public Character Player
    {
        get { return m_player; }
        set { m_player = value; }
    }

    /// <summary>
    /// The 1-based number of the wave spawned next; past the last wave it stands for the boss.
    /// </summary>
    public int NextWave
    {
        get { return m_nextWave; }
    }

    public int MaxMonsterCount
    {
        get { return m_maxMonsterCount; }
    }

    public bool IsClear
    {
        get { return m_isClear; }
    }

    /// <summary>
    /// Whether a killed monster's gold goes to the knight (Character.Damage reads it); the arena
    /// turns it off.
    /// </summary>
    public bool DropGold
    {
        get { return m_dropGold; }
        set { m_dropGold = value; }
    }

    /// <summary>
    /// While set (the development window's "Pause Wave"), no next wave or boss comes and the stage
    /// does not clear.
    /// </summary>
    public bool IsPauseWave
    {
        get { return m_isPauseWave; }
        set { m_isPauseWave = value; }
    }

    /// <summary>
    /// Reads the stage row and sends its opening event to the screen; the waves wait until the
    /// screen enables this component with its player.
    /// </summary>
    public void Initailze()
    {
        Reset();
        enabled = false;

        if ("None" != m_property.OpeningEvent)
        {
            SendMessage(m_property.OpeningEvent);
        }
    }

    /// <summary>
    /// Starts the row of StageNumber from its first wave (the arena's next wave).
    /// </summary>
    public void Reset()
    {
        m_property = Table<StageProperty>.GetProperty(m_stageNumber);
        m_nextWave = 1;
        m_isClear = false;
        m_monsters.Clear();

        m_maxMonsterCount = ("None" == m_property.Boss) ? 0 : 1;
        foreach (StageWaveProperty wave in m_property.Waves)
        {
            m_maxMonsterCount += wave.Count;
        }
    }

    public void SpawnMonster(string kind, Vector3 position)
    {
        Character monster = GameObjectGenerator.Instance.GenerateCharacter(kind);
        // The generator gives nothing for a kind with no row, such as the development window's "None".
        if (null == monster)
        {
            return;
        }
        monster.Initialize(null, kind, LayerMask.NameToLayer("Hostile"));
        monster.transform.position = position;

        m_monsters.Add(monster);
    }

    public void Update()
    {
        m_player.SaveProperty.PlayTime.Value += Time.deltaTime;

        m_monsters.RemoveAll(rhs => null == rhs || false == rhs.gameObject.active);
        if (0 < m_monsters.Count || m_isPauseWave)
        {
            return;
        }

        if (m_nextWave <= m_property.GetWaveCount())
        {
            StageWaveProperty wave = m_property.Waves[m_nextWave - 1];
            for (int i = 0; i < wave.Count; ++i)
            {
                SpawnMonster(wave.Monster, m_player.ZoneManager.GetRandomPosition(wave.Zone));
            }
        }
        else if (m_nextWave == m_property.GetWaveCount() + 1 && "None" != m_property.Boss)
        {
            SpawnMonster(m_property.Boss, m_player.ZoneManager.GetRandomPositionOutOfSight());
        }
        else
        {
            m_isClear = true;
            enabled = false;

            if ("None" != m_property.ClearEvent)
            {
                SendMessage(m_property.ClearEvent);
            }
            return;
        }

        m_nextWave++;
    }
}
