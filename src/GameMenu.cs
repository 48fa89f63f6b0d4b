/*
 * Runs the title menu: it finds or builds the GameApplication object, plays the menu music, and
 * forwards the start and external-link buttons to Main.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour
{
    public const int  PrimaryRequestCountPerDay = 3;

    public GameObject m_gameApplication;
    public Main       m_main;
    public Button     m_startButton;

    public string     m_bgmName;

    public void Awake()
    {
        m_gameApplication = GameObject.Find("GameApplication");

        // A GameApplication created here is told to register its states and enter the menu state;
        // save data is not loaded at this point.
        if (null == m_gameApplication)
        {

            GameObject gameApplicationInResource = ResourceManager.Instance.RetrieveObject<GameObject>(
                    "Resources/GameApplication/GameApplication");

            m_gameApplication = Instantiate(gameApplicationInResource) as GameObject;
            m_gameApplication.name = gameApplicationInResource.name;

            m_gameApplication.SendMessage("RegisterGameState");
            m_gameApplication.SendMessage("GoToGameMenu");
        }

        m_main = m_gameApplication.GetComponent<Main>();
        SoundManager.Instance.PlayMusic(m_bgmName);
    }

    public void StartGame()
    {
        // Ignores the press while Main is not set.
        if (null == m_main)
        {
            return;
        }

        m_main.GoToGameLobby();
    }

    public void OpenWeldatoOn()
    {
        m_main.OpenWeldatoOn();
    }

    public void OpenWeldatoForum()
    {
        m_main.OpenWeldatoForum();
    }

    public void OpenWeldatoMoreGames()
    {
        m_main.OpenWeldatoMoreGames();
    }
}
