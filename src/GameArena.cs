/*
 * Runs one arena session: a series of waves taken from the arena table for the chosen arena kind,
 * each played as a stage by the StageManager on this object. Awake sets up the first wave and then
 * either waits for the opening event or calls DestroyOpenEventScene, which spawns the player and
 * enables Update. Update times the wave, and on a clear it saves the wave time. PrepareNextStage
 * then pays a reward, advances m_arenaWaveIndex and schedules ReStartStage and the start message,
 * or shows the clear panel after the last wave. When the player's object goes inactive the fail
 * panel appears, and EnableRegisterRankingMode switches OnGUI to a name-entry window that sends
 * the result to the ranking.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;

public class GameArena : GamePlay
{
    /// <summary>
    /// Wave list for m_arenaKind; each entry gives the stage index and the reward of one wave.
    /// </summary>
    private List<ArenaProperty> m_arenaProperties;
    /// <summary>
    /// Zero-based index into m_arenaProperties; it is incremented after each clear, so it also
    /// equals the number of waves cleared.
    /// </summary>
    private int                 m_arenaWaveIndex;
    /// <summary>
    /// Message object spawned by PlayStageStartEffect and destroyed by the next ReStartStage.
    /// </summary>
    private GameObject          m_startMessageEffect;
    /// <summary>
    /// Seconds spent on the current wave only; it is saved as that wave's record and reset on each
    /// clear.
    /// </summary>
    private float               m_waveClearTime;
    /// <summary>
    /// Seconds for the whole run, not reset between waves; shown as Time and sent to the ranking.
    /// </summary>
    private float               m_totalClearTime;
    /// <summary>
    /// Sum of the stored clear times of the waves reached so far, compared against
    /// m_totalClearTime; 0 means there is no record to compare.
    /// </summary>
    private float               m_recordClearTime;
    private string              m_arenaKind;
    private GameArenaState      m_arenaState;
    /// <summary>
    /// When true, Update does nothing and OnGUI draws the ranking window.
    /// </summary>
    private bool                m_isRankingRegisterMode;

    [SerializeField]
    private GUISkin             m_guiSkin;
    [SerializeField]
    private TextBox             m_timeText;
    [SerializeField]
    private TextBox             m_recordText;
    [SerializeField]
    private TextBox             m_differenceText;

    /// <summary>
    /// Ranking name edited in the window; it starts as a placeholder.
    /// </summary>
    private string              m_userID = "Name";

    protected override void Awake()
    {
        {
            // Reuses the GameApplication object if one exists. Otherwise the scene was opened
            // directly, so the object is built from resources, told to register its states and
            // enter the arena state with kind Default, and its save data is loaded.
            m_gameApplication = GameObject.Find("GameApplication");

            if (null == m_gameApplication)
            {
                GameObject gameApplicationInResource = ResourceManager.Instance.RetrieveObject<GameObject>(
                        "Resources/GameApplication/GameApplication");

                m_gameApplication = Instantiate(gameApplicationInResource) as GameObject;
                m_gameApplication.name = gameApplicationInResource.name;

                m_gameApplication.SendMessage("RegisterGameState");
                m_gameApplication.SendMessage("GoToGameArena", "Default");

                m_main = m_gameApplication.GetComponent<Main>();

                m_main.Load();
            }
            else
            {
                m_main = m_gameApplication.GetComponent<Main>();
            }
        }

        // The arena state holds the kind chosen before this scene was entered.
        m_arenaState = m_main.m_stateManager.GetState(StateGroupType.Game, StateType.GameArena) as GameArenaState;

        m_arenaKind = m_arenaState.ArenaKind;
        m_arenaProperties = ArenaTable.GetArenaProperties(m_arenaKind);

        {
            m_stageManager = GetComponent<StageManager>();

            // m_arenaWaveIndex is still 0 here, so the first wave's stage is loaded.
            m_stageManager.StageNumber = m_arenaProperties[m_arenaWaveIndex].StageIndex;
            m_stageManager.Initailze();

            m_stageManager.DropGold = false;
            // Stays disabled so Update cannot run before the player exists; DestroyOpenEventScene
            // enables it.
            enabled = false;
        }

        ApplyMoveControllerScale();

        PrepareRecordTime();

        // Without an opening event the player is set up at once; otherwise DestroyOpenEventScene
        // is left for the opening scene to trigger.
        if ("None" == m_stageManager.Property.OpeningEvent)
        {
            DestroyOpenEventScene();
        }
        else
        {
            FadeInAmbient();
        }
    }

    /// <summary>
    /// Adds the stored clear time of the first record whose stage index matches the current stage,
    /// so after wave 3 it holds the sum of three wave records, e.g. 40 + 35 + 50 = 125 seconds. If
    /// the stage has no record, it shows New Record and resets the sum to 0, which turns off the
    /// difference display in PrepareNextStage.
    /// </summary>
    private void PrepareRecordTime()
    {
        if (m_main.ArenaSaveProperty.ArenaRecords.ContainsKey(m_arenaKind))
        {
            List<ArenaRecord> arenaRecords = m_main.ArenaSaveProperty.ArenaRecords[m_arenaKind];

            foreach (ArenaRecord arenaRecord in arenaRecords)
            {
                if (arenaRecord.StageIndex.Value == m_stageManager.StageNumber)
                {
                    m_recordClearTime += arenaRecord.ClearTime.Value;

                    m_recordText.SetTextByTime("Record\n", m_recordClearTime);

                    return;
                }
            }
        }

        m_recordText.SetText("New Record");
        m_recordClearTime = 0.0f;
    }

    /// <summary>
    /// Ends the opening: starts the stage music, removes the opening scene if there is one, shows
    /// the HUD and the wave message, spawns the player, hands it to the HUD and the stage manager,
    /// and enables both the stage manager and Update.
    /// </summary>
    public override void DestroyOpenEventScene()
    {
        SoundManager.Instance.PlayMusic(m_stageManager.Property.BGM);

        if (null != m_scene)
        {
            Destroy(m_scene);
        }

        ShowHUD();

        PlayStageStartEffect();

        PreparePlayerCharacter(new Vector3(480.0f, 0.0f, 320.0f));
        ConnectHUD(m_player);

        m_stageManager.enabled = true;
        m_stageManager.Player = m_player;

        enabled = true;

        // Keeps the HUD monster count in step with the player's kill count.
        m_player.MonsterKillCount.AddCallback(SetMonsterText);

        FadeInAmbient();
    }

    public override void Update()
    {
        // In ranking mode the run is over, so timing and clear checks stop.
        if (m_isRankingRegisterMode)
        {
            return;
        }

        // An inactive player object counts as a death: Update stops and the fail panel is shown.
        if (false == m_player.gameObject.active)
        {
            enabled = false;
            GameUtil.SetActiveGameObject(m_stageFail, true);
        }
        else if (m_stageManager.IsClear)
        {
            enabled = false;
            // Only this wave's time is stored, under the arena kind and the stage ID, and it is
            // written out at once.
            m_main.ArenaSaveProperty.AddArenaRecord(m_arenaKind, m_stageManager.Property.ID, m_waveClearTime);
            m_main.SaveArenaRecord();

            m_waveClearTime = 0.0f;

            PrepareNextStage();
        }
        else
        {
            // Timers advance only while a wave is in progress, so the pause between waves is not
            // counted.
            m_waveClearTime += Time.deltaTime;
            m_totalClearTime += Time.deltaTime;

            m_timeText.SetTextByTime("Time\n", m_totalClearTime);
        }
    }

    public void PrepareNextStage()
    {
        Debug.Log("Next Stage Wave..!");

        // Must run before the increment, because AcquireReward reads the reward of the wave just
        // cleared.
        AcquireReward();

        m_arenaWaveIndex++;

        if (m_arenaWaveIndex >= m_arenaProperties.Count)
        {
            HideHUD();

            GameUtil.SetActiveGameObject(m_stageClear, true);

            //@arg #StageClear의 최상위 객체의 Enable이 false 상태여서 Active를 호출 한 뒤에 Renderer를 True로 설정해 주어야한다.
            Renderer[] renderers = m_stageClear.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                renderer.enabled = true;
            }
        }
        else
        {
            // A zero record means some reached wave had no stored time, so no comparison is shown.
            // A positive difference means slower than the record, e.g. 130 - 125 = 5.
            if (m_recordClearTime != 0.0f)
            {
                float difference = m_totalClearTime - m_recordClearTime;

                m_differenceText.SetTextByTime("(", difference, ")");
                GameUtil.SetActiveGameObject(m_differenceText.gameObject, true);
            }

            // ReStartStage destroys the old wave message before PlayStageStartEffect spawns the
            // new one 0.1 seconds later; in the other order the new message would be destroyed.
            Invoke("ReStartStage", 3.0f);
            Invoke("PlayStageStartEffect", 3.1f);
        }

        // Frees inactive characters and unused assets after every clear, including the last one.
        World.Instance.RemoveAllNoneActiveCharacter();
        GameObjectGenerator.Instance.ClearDeactive();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Called by Invoke after a clear: loads and resets the stage for the new m_arenaWaveIndex,
    /// resumes the stage manager and Update, clears the kill count and adds the new stage's record
    /// to m_recordClearTime.
    /// </summary>
    public void ReStartStage()
    {
        GameUtil.SetActiveGameObject(m_differenceText.gameObject, false);

        m_stageManager.StageNumber = m_arenaProperties[m_arenaWaveIndex].StageIndex;
        m_stageManager.Reset();

        m_stageManager.enabled = true;
        enabled = true;

        m_player.MonsterKillCount.Value = 0;

        Destroy(m_startMessageEffect);

        SoundManager.Instance.PlayMusic(m_stageManager.Property.BGM);

        PrepareRecordTime();
    }

    public void PlayStageStartEffect()
    {
        GameObject stageStartMessageEffectInResource = ResourceManager.Instance.RetrieveEffect("effect_self_stagestart_message");

        m_startMessageEffect = Instantiate(stageStartMessageEffectInResource) as GameObject;

        TextSetter textSetter = m_startMessageEffect.GetComponent <TextSetter>();

        // Shows the wave number one-based, so index 0 reads Wave 1.
        textSetter.SetText(string.Format("Wave {0}", m_arenaWaveIndex + 1));
    }

    public void AcquireReward()
    {
        ArenaProperty arenaProperty = m_arenaProperties[m_arenaWaveIndex];

        // An item reward is given only if the wave has one and the player does not own it yet;
        // otherwise gold is paid instead.
        if ("None" != arenaProperty.RewardItem &&
            null == m_main.SaveProperty.OwnedItems.Find(rhs => rhs.Value == Table<ItemProperty>.GetProperty(arenaProperty.RewardItem).ID))
        {
            GameObject rewardItemMessageEffectInResource = ResourceManager.Instance.RetrieveEffect("effect_self_reward_item_message");

            GameObject rewardItemMessageEffect = Instantiate(rewardItemMessageEffectInResource) as GameObject;

            ItemIcon itemIcon = rewardItemMessageEffect.GetComponentInChildren<ItemIcon>();

            ItemProperty itemProperty = Table<ItemProperty>.GetProperty(arenaProperty.RewardItem);

            itemIcon.Property = itemProperty;
            itemIcon.SetIconImage();
            itemIcon.SetLevel();
            itemIcon.RadioButton.enabled = false;

            m_main.SaveProperty.AddOwnedItemByID(itemProperty.ID);
        }
        else
        {
            // Random.Range on ints excludes the maximum, and the integer division rounds down to
            // whole hundreds, e.g. 1299 becomes 1200 and anything under 100 becomes 0.
            int rewardGold = Random.Range(arenaProperty.MinRewardGold, arenaProperty.MaxRewardGold);

            rewardGold = (rewardGold / 100) * 100;

            GameObject rewardGoldMessageEffectInResource = ResourceManager.Instance.RetrieveEffect("effect_self_reward_gold_message");

            GameObject rewardGoldMessageEffect = Instantiate(rewardGoldMessageEffectInResource) as GameObject;

            TextSetter textSetter = rewardGoldMessageEffect.GetComponent<TextSetter>();

            textSetter.SetText(string.Format("Reward Gold {0}",rewardGold));

            m_main.SaveProperty.Gold.Value += rewardGold;
        }

        // Saves after either kind of reward so it is kept even if the run later fails.
        m_main.Save();
    }

    public void GoToGameArenaLobby()
    {
        // A dead player returns with 10 percent of maximum HP instead of 0, e.g. 500 gives 50.
        if (0.0f == m_main.SaveProperty.HP.Value)
        {
            m_main.SaveProperty.HP.Value = m_player.MaxHP.Value * 0.1f;
        }

        m_main.GoToGameArenaLobby();

        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Leaving early sets HP and gold back to the values in m_startHP and m_startGold before
    /// returning to the arena lobby.
    /// </summary>
    public void GoToGameArenaLobbyForExit()
    {
        m_main.SaveProperty.HP.Value = m_startHP.Value;
        m_main.SaveProperty.Gold.Value = m_startGold.Value;

        m_main.GoToGameArenaLobby();

        Time.timeScale = 1.0f;
    }

    public void EnableRegisterRankingMode()
    {
        // With no wave cleared there is nothing to register, so it goes straight to the lobby.
        if (0 == m_arenaWaveIndex)
        {
            GoToGameArenaLobby();
            return;
        }


        Debug.Log("Enable Ranking RegisterMode..!");

        m_isRankingRegisterMode = true;
        // Re-enabled because OnGUI, which draws the window, only runs on an enabled component,
        // while Update returns early in this mode.
        enabled = true;

        GameUtil.SetActiveGameObject(m_stageFail, false);
        GameUtil.SetActiveGameObject(m_stageClear, false);
    }

    public void OnGUI()
    {
        if (false == m_isRankingRegisterMode)
        {
            return;
        }

        GUI.skin = m_guiSkin;

        // Scales the GUI from a 960 by 640 layout to the screen, e.g. 1920 by 1280 gives a factor
        // of 2, so the 480-wide window at x 240 stays centred.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity,
                                   new Vector3(Screen.width / 960.0f,
                                               Screen.height / 640.0f, 1.0f));

        GUI.Window(0, new Rect(240.0f, 100.0f, 480.0f, 260.0f), WindowFunction, "Ranking");
    }

    private void WindowFunction(int id)
    {
        GUI.Label(new Rect(65.0f, 30.0f, 400.0f, 40.0f), "Do you register your record ?");

        m_userID = GUI.TextArea(new Rect(65.0f, 80.0f, 350.0f, 40.0f), m_userID);
        // Each time the window is drawn, the name is cut down to ASCII letters and digits and at
        // most 8 characters.
        m_userID = Regex.Replace(m_userID, @"[^a-zA-Z0-9]", string.Empty);
        if (8 < m_userID.Length)
        {
            m_userID = m_userID.Remove(8, m_userID.Length - 8);
        }
        
        if (GUI.Button(new Rect(65.0f, 200.0f, 150.0f, 40.0f), "Register"))
        {
            // An empty name leaves the window open.
            if (0 == m_userID.Length)
            {
                return;
            }

            //Send
            int stage = Mathf.Min(m_arenaWaveIndex, 25);
            // Sends the name, the number of waves cleared capped at 25, and the total run time,
            // then leaves for the lobby.
            m_main.SendSetRank(m_userID, stage, m_totalClearTime);

            GoToGameArenaLobby();
            enabled = false;
        }
        else if (GUI.Button(new Rect(265.0f, 200.0f, 150.0f, 40.0f), "Cancel"))
        {
            GoToGameArenaLobby();
            enabled = false;
        }
    }
}
