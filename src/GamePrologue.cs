/*
 * Runs the prologue stage in four steps. Awake makes sure a Main with a loaded save exists and
 * prepares stage 101. DestroyOpenEventScene then spawns the player and starts the stage, either
 * when the opening event ends or at once if there is none. Update watches for the player's death
 * and starts the arrest sequence. That sequence runs through timed Invoke calls: ShowArrest, then
 * ShowClockScene, then GoToGamePlay, which resets the save and leaves for normal play.
 */
using UnityEngine;

/// <summary>
/// Prologue stage: builds the knight with a fixed starter set, runs stage 101, and when he dies
/// or clears it (the stage's clear event) plays the arrest scene and rewrites the save to a fresh
/// start before moving on to normal play.
/// </summary>
public class GamePrologue : GamePlay
{
    protected override void Awake()
    {
        // A missing GameApplication means the scene was started directly. In that case it is built
        // from resources, put into the prologue state and its save is loaded; otherwise the
        // already loaded Main is reused.
        m_gameApplication = GameObject.Find("GameApplication");
        if (null == m_gameApplication) {
            GameObject gameApplication = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/GameApplication/GameApplication");
            m_gameApplication = Object.Instantiate(gameApplication) as GameObject;
            m_gameApplication.name = gameApplication.name;
            m_gameApplication.SendMessage("RegisterGameState");
            m_gameApplication.SendMessage("GoToPrologue");
			m_main = m_gameApplication.GetComponent<Main>();
			m_main.Load();
        } else {
			m_main = m_gameApplication.GetComponent<Main>();
		}

        // The stage number has to be set before Initailze, because Property, read just below,
        // comes from stage 101.
        m_stageManager = GetComponent<StageManager>();
        m_stageManager.StageNumber = 101;
		m_stageManager.Initailze();

		ApplyMoveControllerScale();

        // A stage whose opening event is "None" skips straight to the setup that would normally
        // run once the opening scene ends.
        if ("None" == m_stageManager.Property.OpeningEvent) {
            DestroyOpenEventScene();
        }
	}

	/// <summary>
	/// The saved helmet, chest and weapon slots are overwritten with the KnightSet1 items before
	/// Initialize, so the knight built from the save wears them. WeaponsInSlot is cleared first so
	/// that the hand weapon and then the shoulder weapon are the only two slots.
	/// </summary>
	protected override void PreparePlayerCharacter (Vector3 position)
	{
		Character player = GameObjectGenerator.Instance.GenerateCharacter ("Knight");
        SaveProperty save = m_main.SaveProperty;
		EquipSlotSet set = Table<EquipSlotSet>.GetProperty ("KnightSet1");
		save.Helmet.Value = Table<ItemProperty>.GetProperty (set.Head).ID;
		save.Chest.Value = Table<ItemProperty>.GetProperty (set.Chest).ID;
		save.WeaponsInSlot.Clear ();
		save.AddWeaponInSlotByID(Table<ItemProperty>.GetProperty (set.Hand).ID);
		save.AddWeaponInSlotByID(Table<ItemProperty>.GetProperty (set.Shoulder).ID);


		// Gold and HP are captured after the equipment is written but before the character is
		// initialized.
		m_startGold.Value = save.Gold.Value;
		m_startHP.Value = save.HP.Value;

		player.Initialize (save, "User", LayerMask.NameToLayer ("Friendly"));

		CameraScroll scroll = gameObject.GetComponentInChildren<CameraScroll>();
		scroll.SetTargetAtOnce (player.transform.GetChild(0));

        player.transform.position = position;
		
        // State Controller with virtual Input
        StateController stateController = player.GetComponentInChildren<StateController>();
        // This expects a scene object named PlayerInput1 that carries a VirtualInput.
        GameObject playerInput1 = GameObject.Find("PlayerInput1");
        VirtualInput virtualInput = playerInput1.GetComponent<VirtualInput>();
        stateController.ConnectToVirtualInput(virtualInput);


		m_player = player;
	}

    public override void DestroyOpenEventScene()
    {
        Debug.Log("Destroy In Prologue");
        if (null != m_scene) {
            Destroy(m_scene);
        }

        // On stage message
        GameObject messagePrefab = ResourceManager.Instance.RetrieveEffect("effect_self_stagestart_message");
        GameObject message = Object.Instantiate(messagePrefab) as GameObject;
        TextSetter textSetter = message.GetComponent<TextSetter>();
        textSetter.SetText("Prologue");

        // The player spawns at the fixed point (480, 0, 320). HUD, stage manager and kill-count
        // hookups all need m_player, so they follow this call.
        PreparePlayerCharacter(new Vector3(480, 0f, 320));
        ConnectHUD(m_player);

        m_stageManager.enabled = true;
        m_stageManager.Player = m_player;
        m_player.MonsterKillCount.AddCallback(SetMonsterText);

        FadeInAmbient();
		SoundManager.Instance.PlayMusic(m_stageManager.Property.BGM);
    }


    /// <summary>
    /// Quitting stays blocked through the PlayerPrefs flag until GoToGamePlay sets it back to 1.
    /// The timeline is: ending music now, fade out at 2.5 s, then fade in and the arrest scene
    /// together at 3.5 s.
    /// </summary>
    public void ShowArrest()
    {
        PlayerPrefs.SetInt("IsAbleToQuit", 0);

        SoundManager.Instance.PlayMusic(m_stageManager.Property.EndingBGM);

        Invoke("FadeOutAmbient", 2.5f);
        Invoke("FadeInAmbient", 3.5f);

        Invoke("ShowClockScene", 3.5f);
    }

    private void ShowClockScene()
    {
        GameObject original = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Animation/Scene/Arresting/ArrestingScene");
        m_scene = GameObject.Instantiate(original) as GameObject;

        Animation animation = m_scene.GetComponentInChildren<Animation>();
        AnimationState state = animation["Arresting"];

        // Both timers come from the Arresting clip length. For a 4 s clip, the fade out runs at
        // 3.5 s and GoToGamePlay at 4.5 s after this call.
        float animationLength = state.length;
        float fadeOutTimer = animationLength - 0.5f;
        float goNextTimer = animationLength + 0.5f;

        Invoke("FadeOutAmbient", fadeOutTimer);

        Invoke("GoToGamePlay", goNextTimer);
    }

    public void GoToGamePlay()
    {
		// The save is rebuilt into a fresh-start state with the prologue marked cleared, written
		// to disk, and only then is the scene changed. HP is set last from the player's MaxHP,
		// which replaces the table value assigned above.
		PlayerPrefs.SetInt("IsAbleToQuit", 1);
		m_main.SaveProperty.Stage.Value = 1;
		m_main.SaveProperty.IsClearPrologueStage.Value = 1;
		m_main.SaveProperty.Stage.Value = 1;
		m_main.SaveProperty.Body.Value = 0;		
		m_main.SaveProperty.Helmet.Value = 1;
		m_main.SaveProperty.Chest.Value = 9;
		m_main.SaveProperty.HP.Value = Table<CharacterProperty>.GetProperty("Knight").HP;
		m_main.SaveProperty.WeaponSlotCount.Value = 2;
		m_main.SaveProperty.MaxSP.Value = 5;
		m_main.SaveProperty.ClearCount.Value = 0;
		m_main.SaveProperty.TotalMonsterKillCount.Value = 0;
		m_main.SaveProperty.PlayTime.Value = 0.0f;
		m_main.SaveProperty.TotalAcquiredGold.Value = 0;
		m_main.SaveProperty.DeathCount.Value = 0;
		m_main.SaveProperty.WeaponsInSlot.Clear();
		m_main.SaveProperty.OwnedItems.Clear();
		m_main.SaveProperty.AddWeaponInSlotByID(56);
		m_main.SaveProperty.AddOwnedItemByID(1);
		m_main.SaveProperty.AddOwnedItemByID(9);
		m_main.SaveProperty.AddOwnedItemByID(56);
		m_main.SaveProperty.HP.Value = m_player.MaxHP.Value;

        m_main.Save();

		m_main.GoToGamePlay();
    }

    public override void Update()
    {
        // The player only exists after DestroyOpenEventScene, so until then nothing is checked.
        if (null == m_player) {
            return;
        }
        State state = m_player.StateManager.GetCurrentState(StateGroupType.Character);
        // On death every character's AI is stopped and the input is disconnected before the arrest
        // starts. The dead state and this component are then disabled, so the sequence fires once.
        if (state.StateType == StateType.Dead) {
			foreach (Character character in World.Instance.m_characterList) {
				character.DisableAI();
			}
			StateController stateController = m_player.GetComponentInChildren<StateController>();
			stateController.Disconnect();
			ShowArrest();
            state.enabled = false;
            this.enabled = false;
        }
    }
}
