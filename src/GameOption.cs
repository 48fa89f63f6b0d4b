 /*
  * Runs the options screen. It loads the music and sound switches and the on-screen move
  * controller's size and transparency from PlayerPrefs, and writes each change back when the
  * player edits it. Awake finds the persistent GameApplication object, or creates and loads it
  * when the scene is opened on its own, and keeps its Main for later lobby and save calls. Start
  * sets the checkboxes from the stored flags. OnGUI then redraws two sliders every frame and
  * applies them to the controller at once. The remaining handlers show or hide the reset and
  * credits panels, and ResetGame rewrites the save data through Main.
  */
 using UnityEngine;

public class GameOption : MonoBehaviour
{
    public GameObject m_gameApplication;
    public Main m_main;

    public CheckBox m_bgm;
    public CheckBox m_sound;
    public GameObject m_resetMessageBox;
    public GameObject m_creditContents;

    public GUISkin m_optionGUISkin;
    /// <summary>
    /// Slider range is 0.8 to 1.2; it defaults to 1 when nothing is stored under "ControllerSize".
    /// </summary>
    public float m_controllerSize;
    /// <summary>
    /// Slider range is 0 to 1; it defaults to 0.5 when nothing is stored under
    /// "ControllerTransparent".
    /// </summary>
    public float m_controllerAlpha;
    public GameObject m_moveController;

    public void Awake()
    {
        /// Prepare
        m_gameApplication = GameObject.Find("GameApplication");

        // No GameApplication in the scene means this screen was started directly, so the object is
        // built from the prefab and its save data is loaded here.
        if (null == m_gameApplication)
        {
            GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/GameApplication/GameApplication");
            m_gameApplication = GameObject.Instantiate(prefab) as GameObject;
            // Unity gives instances a "(Clone)" suffix, so the name is reset to the prefab's name.
            m_gameApplication.name = prefab.name;

            // The state table is registered before the switch to the option state is requested.
            m_gameApplication.SendMessage("RegisterGameState");
            m_gameApplication.SendMessage("GoToGameOption");
            m_main = m_gameApplication.GetComponent<Main>();
            m_main.Load();
        }
        else
        {
            m_main = m_gameApplication.GetComponent<Main>();
        }

        // Read here so the first OnGUI pass starts the sliders from the stored values.
        m_controllerSize = PlayerPrefs.GetFloat("ControllerSize", 1f);
        m_controllerAlpha = PlayerPrefs.GetFloat("ControllerTransparent", 0.5f);
    }

    ///
    /// Use this for initialization
    ///
    public void Start()
    {
        PrepareConfig();
    }

    ///
    /// PrepareConfig
    ///
    private void PrepareConfig()
    {
        // GetInt returns 0 for a missing key, so both switches start unchecked on a fresh install.
        bool bgm   = PlayerPrefs.GetInt("BGM")   == 1 ? true : false;
        bool sound = PlayerPrefs.GetInt("Sound") == 1 ? true : false;

        m_bgm.SetChecked(bgm);
        m_sound.SetChecked(sound);
    }

    ///
    /// GoToGameLobby
    ///
    public void GoToGameLobby()
    {
        if (null == m_main)
        {
            return;
        }

        // The Set* calls made on this screen are flushed to disk before the scene changes.
        PlayerPrefs.Save();
        m_main.GoToGameLobby();
    }

    ///
    /// OpenResetDataMessageBox
    ///
    public void OpenResetDataMessageBox()
    {
        GameUtil.SetActiveGameObject(m_resetMessageBox, true);
    }

    ///
    /// CloseResetDataMessageBox
    ///
    public void CloseResetDataMessageBox()
    {
        GameUtil.SetActiveGameObject(m_resetMessageBox, false);
    }

    ///
    /// ResetGame
    ///
    public void ResetGame()
    {
        // Clears progress counters and sends the player back to stage 1. Gold, Cubic and equipped
        // items are left as they are.
        Debug.Log("ResetGame!!");
        m_main.SaveProperty.Stage.Value = 1;
        m_main.SaveProperty.ClearCount.Value = 0;
        m_main.SaveProperty.TotalMonsterKillCount.Value = 0;
        m_main.SaveProperty.PlayTime.Value = 0f;
        m_main.SaveProperty.TotalAcquiredGold.Value = 0;
        m_main.SaveProperty.DeathCount.Value = 0;
        
        // HP is rebuilt from the Knight's base HP, scaled by the equipped helmet and chest
        // bonuses. For example, base 100 with ratios 0.1 and 0.2 gives 100 * 1.3 = 130.
        float originalHP = Table<CharacterProperty>.GetProperty("Knight").HP;
        float bonusHP = 0f;
        bonusHP += Table<ItemProperty>.GetProperty(m_main.SaveProperty.Helmet.Value).HPRatio;
        bonusHP += Table<ItemProperty>.GetProperty(m_main.SaveProperty.Chest.Value).HPRatio;

        m_main.SaveProperty.HP.Value = originalHP * (1f + bonusHP);
        // A nonzero ResetCount makes GamePlay skip its review event on later clears.
        m_main.SaveProperty.ResetCount.Value++;
        Debug.Log("ResetCount : " + m_main.SaveProperty.ResetCount.Value);
        
        m_main.Save();

        // Arena records are cleared and saved only when arena save data is loaded.
        if (m_main.ArenaSaveProperty != null)
        {
            m_main.ArenaSaveProperty.ArenaRecords.Clear();

            m_main.SaveArenaRecord();
        }

        CloseResetDataMessageBox();
    }

    ///
    /// ToggleBGM
    ///
    public void ToggleBGM()
    {
        // Reads the checkbox after it has flipped and stores 1 or 0, then asks SoundManager to
        // reapply music on/off.
        if (m_bgm.Checked)
        {
            PlayerPrefs.SetInt("BGM", 1);
        }
        else
        {
            PlayerPrefs.SetInt("BGM", 0);
        }

        SoundManager.Instance.UpdateMusicOnOff();
    }

    ///
    /// ToggleSound
    ///
    public void ToggleSound()
    {
        // Same pattern as ToggleBGM, but for sound effects under the "Sound" key.
        if (m_sound.Checked)
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
        }

        SoundManager.Instance.UpdateSoundOnOff();
    }

    ///
    /// ShowCredits
    ///
    public void ShowCredits()
    {
        GameUtil.SetActiveGameObject(m_creditContents, true);
    }

    ///
    /// CloseCredit
    ///
    public void CloseCredit()
    {
        GameUtil.SetActiveGameObject(m_creditContents, false);
    }

    ///
    /// OnGUI(Controller Size & Controller Transparent)
    ///
    public void OnGUI()
    {
        // The sliders are not drawn while the credits panel is showing.
        if (m_creditContents.active)
        {
            return;
        }

        GUI.skin = m_optionGUISkin;
        // Slider rectangles are laid out for a 960x640 screen. On a 1920x1280 screen the scale is
        // 2, so x = 370 is drawn at 740.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity,
                                   new Vector3(Screen.width / 960f, Screen.height / 640f, 1f));

        m_controllerSize = GUI.HorizontalSlider(new Rect(370f, 520f, 370, 30), m_controllerSize, 0.8f, 1.2f);

        // Only when the slider differs from the controller's current x scale are the scale,
        // joystick origin and preference updated. The z scale stays 1.
        if (m_controllerSize != m_moveController.transform.localScale.x)
        {
            Vector3 scale = Vector3.one;
            scale.x = m_controllerSize;
            scale.y = m_controllerSize;
            m_moveController.transform.localScale = scale;
            // The joystick's rest position is recomputed after a scale change.
            m_moveController.GetComponent<Joystick>().ResetOriginalPosition();
            PlayerPrefs.SetFloat("ControllerSize", m_controllerSize);
        }

        m_controllerAlpha = GUI.HorizontalSlider(new Rect(370f, 570, 370, 30), m_controllerAlpha, 0f, 1f);

        if (m_controllerAlpha != m_moveController.GetComponent<Joystick>().m_defaultColor.a)
        {
            // The stored default colour keeps its RGB; only alpha takes the slider value, and the
            // result goes to the touch image.
            Color color = m_moveController.GetComponent<Joystick>().m_defaultColor;
            color.a = m_controllerAlpha;
            m_moveController.GetComponent<Joystick>().TouchableImage.SetColor(color);
            PlayerPrefs.SetFloat("ControllerTransparent", m_controllerAlpha);
        }
    }
}
