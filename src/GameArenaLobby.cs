/*
 * Sets up the arena lobby by finding or creating the GameApplication object. It spawns a Knight
 * preview from the save data for the camera and the reward item list, and shows the stored record
 * for the selected arena kind. Its buttons forward to Main to go back to the game lobby, start an
 * arena of the selected kind or request the ranking.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameArenaLobby : MonoBehaviour
{
    [SerializeField]
    private GameObject    m_gameApplication;
    [SerializeField]
    private Main          m_main;

    public Character      m_previewCharacter;
    public GameObject     m_previewPosition;

    public CameraScroll3D m_cameraScroll;

    public TextBox        m_recordWaveText;
    public TextBox        m_recordTimeText;

    public RewardItemList m_rewardItemList;
    /// <summary>
    /// Kind passed to GoToGameArena and used for the record display; it is Default unless set
    /// elsewhere.
    /// </summary>
    public string         m_selectedArenaKind = "Default";

    public string SelectedArenaKind
    {
        get { return m_selectedArenaKind; }
        set { m_selectedArenaKind = value; }
    }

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
            // A GameApplication created here is told to enter the arena lobby state, and its save
            // data is loaded before the preview reads it.
            m_gameApplication.SendMessage("GoToGameArenaLobby");

            m_main = m_gameApplication.GetComponent<Main>();
            m_main.Load();
        }
        else
        {
            m_main = m_gameApplication.GetComponent<Main>();
        }

        Character previewCharacter = GameObjectGenerator.Instance.GenerateCharacter("Knight");

        SaveProperty saveProperty = m_main.SaveProperty;
        previewCharacter.Initialize(saveProperty, "User", LayerMask.NameToLayer("Friendly"));

        previewCharacter.transform.position = m_previewPosition.transform.position;
        previewCharacter.GetComponent<PositionLimiter>().enabled = false;

        m_previewCharacter = previewCharacter;

        m_cameraScroll.Target = m_previewCharacter.CharacterBase.transform;

        m_rewardItemList.Main = m_main;
        m_rewardItemList.Player = m_previewCharacter;
        m_rewardItemList.GameArenaLobby = this;

        // The record wave count is the number of stored records, and the record time is their sum
        // split into hours, minutes and seconds, so 3725.5 seconds shows 1:02:05.5.
        if (m_main.ArenaSaveProperty.ArenaRecords.ContainsKey(m_selectedArenaKind))
        {
            List<ArenaRecord> arenaRecords = m_main.ArenaSaveProperty.ArenaRecords[m_selectedArenaKind];

            float recordTime = 0;

            foreach (ArenaRecord arenaRecord in arenaRecords)
            {
                recordTime += arenaRecord.ClearTime.Value;
            }

            m_recordWaveText.SetText(string.Format("Record Of Wave : {0}", arenaRecords.Count));

            float time = recordTime % 60;
            int min = (int)((recordTime / 60) % 60);
            int hour = (int)(((recordTime / 60) / 60));

            m_recordTimeText.SetText(string.Format("Record Of Time : {0}:{1:00}:{2:00.##}", hour, min, time));
        }
    }

    public void GoToGameLobby()
    {
        // Ignores the press while no Main is set.
        if (null == m_main)
        {
            return;
        }

        m_main.GoToGameLobby();
    }

    public void GoToGameArena()
    {
        if (null == m_main)
        {
            return;
        }

        m_main.GoToGameArena(m_selectedArenaKind);
    }

    /// <summary>
    /// Asks Main to send a ranking request with the arguments 1 and 10.
    /// </summary>
    public void OpenRanking()
    {
        //Send
        m_main.SendRequestRank(1, 10);
    }
}
