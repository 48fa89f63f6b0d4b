/*
 * Drives the main lobby screen. Awake finds or creates the GameApplication object and plays the
 * lobby music. Start fills the text boxes from the save data, sizes the HP gauge from the equipped
 * gear and subscribes it to HP changes. Until the prologue is cleared, the shop, arena and option
 * buttons are hidden and play leads to the prologue. The remaining methods are button handlers
 * that forward to Main after checking that it is set.
 */
using UnityEngine;

public class GameLobby : MonoBehaviour
{
    [SerializeField]
    private GameObject m_gameApplication;
    [SerializeField]
    private Main m_main;

    [SerializeField]
    private TextBox m_stageTextBox;

    [SerializeField]
    private TextBox m_clearCountTextBox;

    [SerializeField]
    private TextBox m_totalMonterKillCountTextBox;

    [SerializeField]
    private TextBox m_playTimeTextBoxTextBox;

    [SerializeField]
    private TextBox m_totalAcquiredGoldTextBox;

    [SerializeField]
    private TextBox m_deathCountTextBox;

    [SerializeField]
    private Button  m_shopButton;

    [SerializeField]
    private Button  m_arenaButton;

    [SerializeField]
    private Button m_optionButton;

    [SerializeField]
    private Gauge m_hudGauge;

    [SerializeField]
    private string m_bgmName;

    /// <summary>
    /// When this scene is opened directly, the created GameApplication is told to enter the game
    /// lobby state and its save data is loaded before Start reads it.
    /// </summary>
    public void Awake()
    {
        m_gameApplication = GameObject.Find("GameApplication");

        if (null == m_gameApplication)
        {
            GameObject gameApplicationInResource = ResourceManager.Instance.RetrieveObject<GameObject>(
                    "Resources/GameApplication/GameApplication");

            m_gameApplication = Instantiate(gameApplicationInResource) as GameObject;
            m_gameApplication.name = gameApplicationInResource.name;

            m_gameApplication.SendMessage("RegisterGameState");
            m_gameApplication.SendMessage("GoToGameLobby");

            m_main = m_gameApplication.GetComponent<Main>();
            m_main.Load();
        }
        else
        {
            m_main = m_gameApplication.GetComponent<Main>();
        }

        SoundManager.Instance.PlayMusic(m_bgmName);
    }

    public void Start()
    {
        // The stage counts up while the tower floor counts down from 100, so stage 1 shows Tower
        // 100 and stage 30 shows Tower 71.
        if (0 != m_main.SaveProperty.IsClearPrologueStage.Value)
        {
            m_stageTextBox.SetText(string.Format("Tower {0}", 101 - m_main.SaveProperty.Stage.Value));
        }
        else
        {
            m_stageTextBox.SetText(string.Format("Prologue Stage"));

            GameUtil.SetActiveGameObject(m_shopButton.gameObject, false);
            GameUtil.SetActiveGameObject(m_arenaButton.gameObject, false);

            GameUtil.SetActiveGameObject(m_optionButton.gameObject, false);
        }

        m_clearCountTextBox.SetText(string.Format("Clear Count : {0}", m_main.SaveProperty.ClearCount.Value));
        m_totalMonterKillCountTextBox.SetText(
                string.Format("Total Monster Kill Count : {0}", m_main.SaveProperty.TotalMonsterKillCount.Value));
        m_totalAcquiredGoldTextBox.SetText(string.Format("Total Acquired Gold : {0} G", m_main.SaveProperty.TotalAcquiredGold.Value));
        m_deathCountTextBox.SetText(string.Format("Death Count : {0}", m_main.SaveProperty.DeathCount.Value));

        ItemProperty helmet = Table<ItemProperty>.GetProperty(m_main.SaveProperty.Helmet.Value);
        ItemProperty chest = Table<ItemProperty>.GetProperty(m_main.SaveProperty.Chest.Value);
        CharacterProperty characterProperty = Table<CharacterProperty>.GetProperty("Knight");
        // Helmet and chest ratios add to the Knight's base HP, e.g. 100 * (1 + 0.2 + 0.1) = 130.
        float maxHP = characterProperty.HP * (1.0f + helmet.HPRatio + chest.HPRatio);
        m_hudGauge.SetMaxValue(maxHP);

        // The gauge follows every later HP change from here on.
        m_main.SaveProperty.HP.AddCallback(m_hudGauge.SetValue);

        // Play time in seconds is split into hours, minutes and seconds, so 3725.5 shows
        // 1:02:05.5.
        float time = m_main.SaveProperty.PlayTime.Value % 60;
        int min = (int)((m_main.SaveProperty.PlayTime.Value / 60) % 60);
        int hour = (int)(((m_main.SaveProperty.PlayTime.Value / 60) / 60));

        Debug.Log("Play Time : " + m_main.SaveProperty.PlayTime.Value);

        m_playTimeTextBoxTextBox.SetText(string.Format("PlayTime : {0}:{1:00}:{2:00.##}", hour, min, time));

        // 아이템 구매후 처리가 제대로 이루어 지지 않았을 경우 큐빅 동기화를 다시 한다.
        Purchase_Phase purchasePhase = (Purchase_Phase)PlayerPrefs.GetInt("Purchasing");

        if(Purchase_Phase.Phase_Buy_None != purchasePhase)
            m_main.SendGetCubic();
    }

    public void GoToGamePlay()
    {
        if (null == m_main)
        {
            return;
        }

        // Play goes to the prologue until it has been cleared.
        if (0 != m_main.SaveProperty.IsClearPrologueStage.Value)
        {
            m_main.GoToGamePlay();
        }
        else
        {
            m_main.GoToPrologue();
        }
    }

    public void GoToGameMenu()
    {
        if (null == m_main)
        {
            return;
        }

        m_main.GoToGameMenu();
    }

    public void GoToGameArenaLobby()
    {
        if (null == m_main)
        {
            return;
        }

        m_main.GoToGameArenaLobby();
    }

    public void GoToShop()
    {
        if (null == m_main)
        {
            return;
        }

        m_main.GoToGameShop();
    }
  
    public void GoToGameOption()
    {
        if (null == m_main)
        {
            return;
        }

        m_main.GoToGameOption();
    }

    public void RequestFullVersion()
    {
        Debug.Log("Request Full Version");

        // A new message box is spawned on every call.
        GameObject messageBox = ResourceManager.Instance.RetrieveUI("RequestFullVersionMessageBox1");
        Instantiate(messageBox);
    }

    public void Update()
    {
        // Debug builds only: holding A adds 100 Cubic every frame.
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.A))
        {
            m_main.SaveProperty.Cubic.Value += 100;
        }
    }

    public void OnGUI()
    {
    }
}
