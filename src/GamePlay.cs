/*
 * Runs one stage of play, from the opening event through clearing, death, resurrection or the
 * final ending, and back to the lobby. Awake finds or creates the GameApplication, points
 * StageManager at the saved stage and keeps this component disabled. Play starts in
 * DestroyOpenEventScene, reached either at once when the stage has no opening event or by a timer
 * set in ShowReleasePlayer. That method spawns the player, wires HUD callbacks and enables the
 * stage manager and Update, which watches for the player object going inactive. Each lobby exit
 * changes SaveProperty differently. Cutscenes are sequenced with Invoke by method name, so
 * renaming those methods stops them from running.
 */
using UnityEngine;

[RequireComponent(typeof(World))]
public class GamePlay : MonoBehaviour
{
    protected Character m_player;
    public  GameObject  m_gameApplication;
    public  Main        m_main;
    public  StageManager  m_stageManager;

    /// <summary>
    /// Gold and HP captured when a player is created or resurrected. GoToGameLobbyForExit writes
    /// them back, dropping gains since then.
    /// </summary>
    public DelegateIntCryptoProperty m_startGold = new DelegateIntCryptoProperty(true);
    public DelegateFloatCryptoProperty m_startHP = new DelegateFloatCryptoProperty(true);
    
    public GameObject m_hudRoot;
    public GameObject m_hudGuage;
    public GameObject m_hudGold;
    public GameObject m_hudSkillSlot;
    public GameObject m_hudSkillPoint;
    public GameObject m_hudCubicCount;
    public GameObject m_hudMoveController;
    public TextBox    m_monsterCountText;

    public GameObject m_scene;
    public bool       m_isPause;
    public GameObject m_pause;
    public GameObject m_resume;
    public GameObject m_stageClear;
    public GameObject m_stageFail;
    public GameObject m_cubicMessageBox;
    public GameObject m_ressurectionMessabeBox;
    public GameObject m_exitMessageBox;
    public GameObject m_reviewMessageBox;
    public GameObject m_samsungReviewMessageBox;

    /// <summary>
    /// Clearing this stage on a first run with no resets shows a review box instead of going
    /// straight back to the lobby.
    /// </summary>
    public int        m_reviewEventStage = 30;

    /// <summary>
    /// Set by ShowEndingEvent and used by ShowEndingFace; null before the ending starts.
    /// </summary>
    private SkinnedMeshRenderer m_endingFace;
    private SkinnedMeshRenderer m_endingHelmet;

    public Character Player
    {
        get { return m_player; }
    }

    ///
    /// PreparePlayerCharacter
    ///
    protected virtual void PreparePlayerCharacter(Vector3 position)
    {
        // Creates a fresh Knight and snapshots gold and HP before Initialize takes the same
        // SaveProperty.
        Character player = GameObjectGenerator.Instance.GenerateCharacter("Knight");
        SaveProperty property = m_main.SaveProperty;

        m_startGold.Value = property.Gold.Value;
        m_startHP.Value = property.HP.Value;

        player.Initialize(property, "User", LayerMask.NameToLayer("Friendly"));

        // Set camera
        CameraScroll cameraScroll = gameObject.GetComponentInChildren<CameraScroll>();
        // The camera follows the character's first child transform.
        cameraScroll.SetTargetAtOnce(player.transform.GetChild(0));        

        player.transform.position = position;

        // Set virtual controller to player state controller
        StateController stateController = player.GetComponentInChildren<StateController>();

        // A scene object named PlayerInput1 with a VirtualInput must exist, or this line throws.
        GameObject playerInput1 = GameObject.Find("PlayerInput1");
        VirtualInput playerInput1VirtualInput = playerInput1.GetComponent<VirtualInput>();
        stateController.ConnectToVirtualInput(playerInput1VirtualInput);

        // Any previous character is destroyed only after its replacement is ready.
        if (null != m_player)
        {
            Destroy(m_player.gameObject);
        }

        m_player = player;
    }

    ///
    /// ConnectHUD
    ///
    protected void ConnectHUD(Character character)
    {
        // Each HUD element is optional; a null reference skips its wiring. Gauges and text boxes
        // are subscribed to the character's observable values.
        if (null != m_hudGuage)
        {
            Gauge guage = m_hudGuage.GetComponent<Gauge>();
            character.SaveProperty.HP.AddCallback(guage.SetValue);
            character.MaxHP.AddCallback(guage.SetMaxValue);
        }

        if (null != m_hudGold)
        {
            TextBox goldTextBox = m_hudGold.GetComponent<TextBox>();
            // Shows 0 until the gold value reports through the callback.
            goldTextBox.SetTextByInt(0);

            if (character.SaveProperty != null)
            {
                character.SaveProperty.Gold.AddCallback(goldTextBox.SetTextByInt);
            }
        }

        if (null != m_hudCubicCount)
        {
            TextBox cubicCountTextBox = m_hudCubicCount.GetComponent<TextBox>();
            cubicCountTextBox.SetTextByInt(0);

            if (character.SaveProperty != null)
            {
                character.SaveProperty.Cubic.AddCallback(cubicCountTextBox.SetTextByInt);
            }
        }

        if (null != m_hudSkillSlot)
        {
            SkillSlot skillSlot = m_hudSkillSlot.GetComponent<SkillSlot>();

            // The skill slot is subscribed only when its object is active, but it receives its
            // owner either way.
            if (skillSlot.gameObject.active)
            {
                character.CurrentAvaliableSkills.AddCallback(skillSlot.SetSkills);
            }
            skillSlot.Owner = character;
        }

        if (null != m_hudSkillPoint)
        {
            FlatGauge skillPointGauge = m_hudSkillPoint.GetComponent<FlatGauge>();

            if (character.SaveProperty != null)
            {
                character.SaveProperty.MaxSP.AddCallback(skillPointGauge.SetMaxPoint);
                character.SkillPoint.AddCallback(skillPointGauge.SetPoint);
            }
        }
    }

    ///
    /// Intiailize
    ///
    protected virtual void Awake()
    {
        /// Prepare
        m_gameApplication = GameObject.Find("GameApplication");

        // Same bootstrap as the options screen, but it requests the GamePlay state.
        if (null == m_gameApplication)
        {
            GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/GameApplication/GameApplication");
            m_gameApplication = GameObject.Instantiate(prefab) as GameObject;
            m_gameApplication.name = prefab.name;
            m_gameApplication.SendMessage("RegisterGameState");
            m_gameApplication.SendMessage("GoToGamePlay");
            m_main = m_gameApplication.GetComponent<Main>();
            m_main.Load();
        }
        else
        {
            m_main = m_gameApplication.GetComponent<Main>();
        }

        SaveProperty property = m_main.SaveProperty;

        m_stageManager = GetComponent<StageManager>();
        // The stage number must be set before Initailze, which reads it to load the stage's data.
        m_stageManager.StageNumber = property.Stage.Value;
        m_stageManager.Initailze();
        // Update dereferences m_player, which stays unassigned until DestroyOpenEventScene, so the
        // component waits disabled.
        enabled = false;

        ApplyMoveControllerScale();
        // With no opening event, play starts at once. Otherwise only the ambient fade runs now,
        // and play waits for ShowReleasePlayer's timer.
        if ("None" == m_stageManager.Property.OpeningEvent)
        {
            DestroyOpenEventScene();
        }
        else
        {
            FadeInAmbient();
        }
    }

    ///
    /// ApplyMoveControllerScale
    ///
    protected void ApplyMoveControllerScale()
    {
        // Same keys and defaults as the options screen: size 1, transparency 0.5.
        float scale = PlayerPrefs.GetFloat("ControllerSize", 1f);
        Vector3 vScale = Vector3.one;
        vScale.x = scale;
        vScale.y = scale;
        m_hudMoveController.transform.localScale = vScale;

        float transparent = PlayerPrefs.GetFloat("ControllerTransparent", 0.5f);
        Debug.Log("Transparent : " + transparent);
        // Only the joystick's default colour is changed here; its displayed image is not
        // recoloured.
        m_hudMoveController.GetComponent<Joystick>().m_defaultColor.a = transparent;
    }
    
    ///
    /// Use this for initialization
    ///
    public void Start()
    {

    }

    ///
    /// Update
    ///
    virtual public void Update()
    {
        // A deactivated player object is treated as death. The fail panel opens once, and
        // disabling this component stops the check from repeating.
        if (false == m_player.gameObject.active)
        {
            GameUtil.SetActiveGameObject(m_stageFail, true);
            enabled = false;
        }
    }

    ///
    /// RevivePlayer
    ///
    public void RevivePlayer()
    {
    }

    ///
    /// SetMonsterText
    ///
    public void SetMonsterText(int killCount)
    {
        if (null == m_monsterCountText)
        {
            return;
        }

        // Produces text such as "3/20" from kills and the stage's monster total.
        m_monsterCountText.SetText(string.Format("{0}/{1}", killCount, m_stageManager.MaxMonsterCount));
    }

    ///
    /// TogglePause
    ///
    public void TogglePause()
    {
        // Pausing freezes time, swaps the pause button for resume and writes IsAbleToQuit = 0;
        // resuming reverses each step. The exit box opens only while the player object is active.
        m_isPause = !m_isPause;
        if (m_isPause)
        {
            GameUtil.SetActiveGameObject(m_pause, false);
            
            if (m_player.gameObject.active)
            {
                GameUtil.SetActiveGameObject(m_exitMessageBox, true);
            }
            GameUtil.SetActiveGameObject(m_resume, true);

            Debug.Log("Pause");
            Time.timeScale = 0f;
            PlayerPrefs.SetInt("IsAbleToQuit", 0);
        }
        else
        {
            GameUtil.SetActiveGameObject(m_pause, true);
            GameUtil.SetActiveGameObject(m_exitMessageBox, false);
            GameUtil.SetActiveGameObject(m_resume, false);
            Debug.Log("Resume");
            Time.timeScale = 1f;
            PlayerPrefs.SetInt("IsAbleToQuit", 1);
        }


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

        // Time.timeScale is global and survives scene changes, so it is restored in case the
        // player leaves while paused.
        Time.timeScale = 1f;
        m_main.GoToGameLobby();
    }

    ///
    /// GoToGameLobbyForExit
    ///
    public void GoToGameLobbyForExit()
    {
        if (null == m_main)
        {
            return;
        }

        Time.timeScale = 1f;

        // Leaving mid-stage discards gold and HP gained since the last snapshot.
        m_main.SaveProperty.HP.Value = m_startHP.Value;
        m_main.SaveProperty.Gold.Value = m_startGold.Value;

        m_main.GoToGameLobby();
    }

    ///
    /// GoToGameLobbyForSuccess
    ///
    public void GoToGameLobbyForSuccess()
    {
        if (null == m_main)
        {
            return;
        }

        Time.timeScale = 1f;

        // Review detour: on the review stage with no prior clears and no resets, the stage is not
        // advanced here. ReviewGame, ReviewGameSamsung or GoToGameLobbyForReviewCancel advance it
        // instead.
        if (m_main.SaveProperty.Stage.Value == m_reviewEventStage &&
            0 == m_main.SaveProperty.ClearCount.Value &&
            0 == m_main.SaveProperty.ResetCount.Value)
        {
            GameUtil.SetActiveGameObject(m_stageClear, false);
            
            InAppPurchase iap = m_main.GetComponent<InAppPurchase>();

            // Each of the two platform IDs opens its own review box.
            if (iap.ProductID.platformID == "0405")
            {
                GameUtil.SetActiveGameObject(m_reviewMessageBox, true);
            }
            else if (iap.ProductID.platformID == "0406")
            {
                m_samsungReviewMessageBox.SetActiveRecursively(true);
            }
            return;
        }

        // Advances one stage, so stage 5 becomes 6 and the start banner changes from "Tower 96" to
        // "Tower 95".
        m_main.SaveProperty.Stage.Value += 1;
        m_main.GoToGameLobby();
    }

    ///
    /// GoToGameLobbyForFailed
    ///
    public void GoToGameLobbyForFailed()
    {
        if (null == m_main)
        {
            return;
        }

        Time.timeScale = 1f;

        // A failed stage returns the player with 10% of max HP, for example 200 max gives 20, and
        // counts a death.
        m_main.SaveProperty.HP.Value = m_player.MaxHP.Value * 0.1f;
        m_main.SaveProperty.DeathCount.Value += 1;

        m_main.GoToGameLobby();
    }

    ///
    /// GoToGameLobbyForEnding
    ///
    public void GoToGameLobbyForEnding()
    {
        if (null == m_main)
        {
            return;
        }

        Time.timeScale = 1f;

        // The unique face item is granted only when no owned entry already has its ID.
        if (null == m_main.SaveProperty.OwnedItems.Find(
                    rhs => (rhs.Value == Table<ItemProperty>.GetProperty("Knight_Unique_Devil_Face").ID)
                    ))
        {
            m_main.SaveProperty.AddOwnedItemByID(Table<ItemProperty>.GetProperty("Knight_Unique_Devil_Face").ID);
        }

        // The run restarts at stage 1. The incremented ClearCount also turns off the review detour
        // from now on.
        m_main.SaveProperty.Stage.Value = 1;
        m_main.SaveProperty.ClearCount.Value += 1;

        m_main.GoToGameLobby();
    }

    ///
    /// FadeInAmbient
    ///
    public void FadeInAmbient()
    {
        GameObject ambientFadeObj = new GameObject("FadeIn");
        AmbientFadeIn ambientFade = ambientFadeObj.AddComponent(typeof(AmbientFadeIn)) as AmbientFadeIn;
        // Each fade is a new object carrying the fade component with a one-second lifetime.
        ambientFade.m_lifeTime = 1f;
    }

    ///
    /// FadeOutAmbient
    ///
    public void FadeOutAmbient()
    {
        GameObject ambientFadeObj = new GameObject("FadeOut");
        AmbientFadeOut ambientFade = ambientFadeObj.AddComponent(typeof(AmbientFadeOut)) as AmbientFadeOut;
        ambientFade.m_lifeTime = 1f;
    }

    ///
    /// DestroyOpenEventScene
    ///
    virtual public void DestroyOpenEventScene()
    {
        // Starts play. Music, HUD and the stage banner come first, then the player spawns at (480,
        // 0, 320). HUD wiring needs m_player to be set, so it follows PreparePlayerCharacter.
        PlayerPrefs.SetInt("IsAbleToQuit", 1);

        SoundManager.Instance.PlayMusic(m_stageManager.Property.BGM);

        if (null != m_scene)
        {
            Destroy(m_scene);
        }

        ShowHUD();
        GameObject prefab = ResourceManager.Instance.RetrieveEffect("effect_self_stagestart_message");
        GameObject message = GameObject.Instantiate(prefab) as GameObject;
        TextSetter textSetter = message.GetComponent<TextSetter>();
        // Towers count down from 100: stage 1 shows "Tower 100" and stage 30 shows "Tower 71".
        textSetter.SetText(string.Format("Tower {0}", 101 - m_main.SaveProperty.Stage.Value));

        PreparePlayerCharacter(new Vector3(480f, 0f, 320f));
        ConnectHUD(m_player);

        m_stageManager.enabled = true;
        m_stageManager.Player = m_player;
        m_player.MonsterKillCount.AddCallback(SetMonsterText);
        SetMonsterText(0);

        // Enabled last, once m_player exists, so Update can safely watch it.
        enabled = true;

        FadeInAmbient();
    }

    ///
    /// ShowReleasePlayer
    ///
    public void ShowReleasePlayer()
    {
        // Hides the HUD, plays the opening scene, and schedules play to start from the clip
        // length. For a 10-second clip, the fade-out runs at 11.5 s and DestroyOpenEventScene at
        // 12.5 s.
        PlayerPrefs.SetInt("IsAbleToQuit", 0);

        HideHUD();

        GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Animation/Scene/Opening/OpeningScene");
        m_scene = GameObject.Instantiate(prefab) as GameObject;

        Animation anim = m_scene.GetComponentInChildren<Animation>();
        AnimationState state = anim["Opening"];
        float clipLength = state.length;

        float fadeOutDelay = clipLength + 1.5f;
        float deleteDelay = clipLength + 2.5f;

        Invoke("FadeOutAmbient", fadeOutDelay);
        Invoke("DestroyOpenEventScene", deleteDelay);
    }

    ///
    /// ShowEnding
    ///
    public void ShowEnding()
    {
        // Update is disabled first because ShowEndingEvent deactivates the player, which Update
        // would otherwise treat as a death.
        enabled = false;
        Debug.Log("ShowEnding");

        FadeOutAmbient();
        Invoke("ShowEndingEvent", 1f);
    }

    ///
    /// ShowEndingEvent
    /// 
    private void ShowEndingEvent()
    {
        Debug.Log("ShowEndingEvent");

        // Times count from this call, which comes 1 s after ShowEnding. Fade in at 0.5 s, fade out
        // at 11.5 s, messages at 12.5 s, lobby at 18.5 s, or 19.5 s after ShowEnding.
        Invoke("FadeInAmbient", 0.5f);
        Invoke("FadeOutAmbient", 11.5f);
        Invoke("ShowEndingMessage", 12.5f);
        Invoke("GoToGameLobbyForEnding", 18.5f);

        HideHUD();

        // Create ending animation object
        GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Animation/Scene/Ending/EndingScene");
        m_scene = GameObject.Instantiate(prefab) as GameObject;

        // Change character position
        Vector3 position = new Vector3(480f, 0f, 384f);
        // The player goes to (480, 0, 384), and the ending scene is placed 300 units left, at
        // (180, 0, 384).
        m_player.transform.position = position;
        position.x -= 300;
        m_scene.transform.position = position;

        // AnimationCallback
        AnimationCallback animationCallback = m_scene.GetComponent<AnimationCallback>();
        animationCallback.CallbackTarget = this;

        // Prepare fake Bone-mapped equip items
        Transform boneRoot = m_scene.transform.FindChild("movement 1");

        // Prepare ItemFaceMesh
        Transform defaultMesh = m_scene.transform.FindChild("objobjdefault");
        // The face renderer stays hidden until ShowEndingFace swaps it in for the helmet.
        m_endingFace = defaultMesh.GetComponentInChildren<SkinnedMeshRenderer>();
        m_endingFace.enabled = false;

        // Prepare Helmet
        Item eqHelmet = m_player.m_equipSlots.Find(rhs =>
            {
                return rhs.equipSlotType == EquipSlotType.Head;
            }).item;

        GameObject goHelmet = GameObject.Instantiate(eqHelmet.gameObject) as GameObject;
        goHelmet.transform.parent = boneRoot.transform;
        Item endHelmet = goHelmet.GetComponent<Item>();
        endHelmet.enabled = false;
        GameUtil.MapBones(boneRoot, endHelmet);
        m_endingHelmet = endHelmet.GetSkinnedMesh();

        // Prepare Chest
        Item eqChest = m_player.m_equipSlots.Find(rhs =>
            {
                return rhs.equipSlotType == EquipSlotType.Body;
            }).item;

        GameObject goChest = GameObject.Instantiate(eqChest.gameObject) as GameObject;
        goChest.transform.parent = boneRoot.transform;
        Item endChest = goChest.GetComponent<Item>();
        endChest.enabled = false;
        GameUtil.MapBones(boneRoot, endChest);

        // Disable player
        GameUtil.SetActiveGameObject(m_player.gameObject, false);
    }

    ///
    /// ShowEndingMessage
    /// 
    public void ShowEndingMessage()
    {
        GameObject prefab = ResourceManager.Instance.RetrieveEffect("effect_self_endingmessage");
        GameObject message = GameObject.Instantiate(prefab) as GameObject;
        TextSetter textSetter = message.GetComponent<TextSetter>();
        textSetter.SetText("Thank you for playing..!");

        // A second message from the same prefab is shifted 100 units down.
        message = GameObject.Instantiate(prefab) as GameObject;
        Vector3 position = message.transform.position;
        position.y -= 100f;
        message.transform.position = position;
        textSetter = message.GetComponent<TextSetter>();
        textSetter.SetText("To Be Continue...");
    }

    ///
    /// ShowEndingFace
    /// 
    public void ShowEndingFace()
    {
        // Needs ShowEndingEvent to have run first, or both renderers are null.
        m_endingFace.enabled = true;
        m_endingHelmet.enabled = false;
    }

    ///
    /// DropElevator
    ///
    public void DropElevator()
    {
        Debug.Log("DropElevator");

        GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Animation/Scene/DropElevator/Elevator");
        m_scene = GameObject.Instantiate(prefab) as GameObject;

        // The elevator lands at a random HotSpot position, with depth fixed at 384.
        Vector3 position = m_player.ZoneManager.GetRandomPosition(ZoneType.HotSpot);
        position.z = 384f;
        m_scene.transform.position = position;

        Elevator elevator = m_scene.GetComponentInChildren<Elevator>();
        elevator.Target = this;
    }

    ///
    /// TakeElevator
    ///
    public void TakeElevator()
    {
        // Cuts player input and swaps the HUD for the stage-clear panel. Each panel renderer is
        // switched on, as in ShowHUD.
        StateController stateController = m_player.GetComponentInChildren<StateController>();
        stateController.Disconnect();

        HideHUD();
        GameUtil.SetActiveGameObject(m_stageClear, true);

        Renderer[] rendererList = m_stageClear.GetComponentsInChildren<Renderer>();

        foreach (Renderer renderer in rendererList)
        {
            renderer.enabled = true;
        }

        Elevator elevator = m_scene.GetComponentInChildren<Elevator>();
        // Parenting to the elevator makes the player move with it. The idle state is then forced
        // as the default.
        m_player.transform.parent = elevator.transform;

        State state = m_player.StateManager.GetState(StateGroupType.Character, StateType.Idle);
        state.SetDefaultState();
        state.EnableState();
    }

    ///
    /// HideHUD
    ///
    public void HideHUD()
    {
        Renderer[] rendererList = m_hudRoot.GetComponentsInChildren<Renderer>();

        foreach (Renderer renderer in rendererList)
        {
            renderer.enabled = false;
        }
    }

    ///
    /// ShowHUD
    ///
    public void ShowHUD()
    {
        Renderer[] rendererList = m_hudRoot.GetComponentsInChildren<Renderer>();

        foreach (Renderer renderer in rendererList)
        {
            renderer.enabled = true;
        }
    }

    ///
    /// OpenResurrectionBox
    ///
    public void OpenResurrectionBox()
    {
        // In the Windows editor the resurrection box opens even with no Cubic. Elsewhere, zero
        // Cubic goes straight to the failed exit.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            0 < m_main.SaveProperty.Cubic.Value)
        {
            GameUtil.SetActiveGameObject(m_stageFail, false);
            GameUtil.SetActiveGameObject(m_ressurectionMessabeBox, true);
        }
        else
        {
            GoToGameLobbyForFailed();
        }
    }

    ///
    /// ResurrectPlayer
    /// 
    public void ResurrectPlayer()
    {
        // Zero Cubic is possible here through the editor path. In that case a copy of the cubic
        // message box appears over the resurrection box and nothing else happens.
        if (0 == m_main.SaveProperty.Cubic.Value)
        {
            GameObject cubicMessageBox = GameObject.Instantiate(m_cubicMessageBox) as GameObject;
            cubicMessageBox.transform.position = m_ressurectionMessabeBox.transform.position;
            return;
        }

        // The Cubic is spent and saved before the new character is built.
        m_main.SaveProperty.Cubic.Value -= 1;
        m_main.Save();

        Debug.Log("Resurrect Player..!");
        GameUtil.SetActiveGameObject(m_ressurectionMessabeBox, false);

        // Restores full HP and retakes the snapshots, so a later exit keeps the gold held at
        // resurrection.
        m_main.SaveProperty.HP.Value = m_player.MaxHP.Value;
        m_startGold.Value = m_main.SaveProperty.Gold.Value;
        m_startHP.Value = m_main.SaveProperty.HP.Value;

        Character generatedPlayer = GameObjectGenerator.Instance.GenerateCharacter("Knight");
        SaveProperty property = m_main.SaveProperty;

        generatedPlayer.Initialize(property, "User", LayerMask.NameToLayer("Friendly"));

        // Set camera
        CameraScroll cameraScroll = gameObject.GetComponentInChildren<CameraScroll>();
        cameraScroll.SetTargetAtOnce(generatedPlayer.transform.GetChild(0));

        // The new Knight appears where the dead one stood, with the same camera and input wiring
        // as PreparePlayerCharacter.
        generatedPlayer.transform.position = m_player.transform.position;

        // Set virtual controller to player state controller
        StateController stateController = generatedPlayer.GetComponentInChildren<StateController>();

        GameObject playerInput1 = GameObject.Find("PlayerInput1");
        VirtualInput playerInput1VirtualInput = playerInput1.GetComponent<VirtualInput>();
        stateController.ConnectToVirtualInput(playerInput1VirtualInput);

        // The kill count carries over so the HUD counter continues from its current value.
        generatedPlayer.MonsterKillCount.Value = m_player.MonsterKillCount.Value;


        m_player = generatedPlayer;
        ConnectHUD(m_player);

        m_stageManager.enabled = true;
        m_stageManager.Player = m_player;
        m_player.MonsterKillCount.AddCallback(SetMonsterText);

        // Re-enables Update, which DeathCheck turned off, and then calls World.Instance.SetState
        // with "Hostile" and the SpecialDamaged character state.
        enabled = true;

        World.Instance.SetState("Hostile",
                                StateGroupType.Character,
                                StateType.SpecialDamaged);
    }

    ///
    /// CloseCubicMessageBox
    ///
    private void CloseCubicMessageBox()
    {
        GameUtil.SetActiveGameObject(m_cubicMessageBox, false);
    }

    ///
    /// ReviewGame
    ///
    private void ReviewGame()
    {
        // Repeats the detour check, then advances the stage, grants 3 Cubic, returns to the lobby
        // and opens the review page.
        if (m_main.SaveProperty.Stage.Value == m_reviewEventStage &&
            0                              == m_main.SaveProperty.ClearCount.Value &&
            0                              == m_main.SaveProperty.ResetCount.Value)
        {
            m_main.SaveProperty.Stage.Value += 1;
            m_main.SaveProperty.Cubic.Value += 3;
            m_main.GoToGameLobby();
            m_main.OpenReviewPage();
        }
    }

    ///
    /// ReviewGameSamsung
    ///
    private void ReviewGameSamsung()
    {
        // Same as ReviewGame without opening the review page.
        if (m_main.SaveProperty.Stage.Value == m_reviewEventStage &&
            0                              == m_main.SaveProperty.ClearCount.Value &&
            0                              == m_main.SaveProperty.ResetCount.Value)
        {
            m_main.SaveProperty.Stage.Value += 1;
            m_main.SaveProperty.Cubic.Value += 3;
            m_main.GoToGameLobby();
        }
    }
    
    ///
    /// GoToGameLobbyForReviewCancel
    ///
    public void GoToGameLobbyForReviewCancel()
    {
        if (null == m_main)
        {
            return;
        }

        // Cancelling the review advances the stage with no Cubic reward.
        m_main.SaveProperty.Stage.Value += 1;
        m_main.GoToGameLobby();
    }
}
