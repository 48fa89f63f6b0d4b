/*
 * Runs the game's stage screens end to end in a test host. Start loads the save, sets its stage
 * and installs a level loader that builds the play, prologue, arena or arena-lobby objects
 * whenever that level loads, replacing m_play or m_lobby each time. Play and EnterArena then step
 * the host until a player exists and make him invincible. KillWave, ClearStage and KillKnight move
 * the fight on by damage and simulated time. Tests assert on the shared save, the HUD objects,
 * effect clones found by name and the loaded level name. Every helper reads m_main or m_play, so
 * Start, directly or through Play or EnterArena, must run first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Tower stages, the opening event, the prologue, the arena lobby, the arena and the
/// development window. The levels are built as their scenes hold them when the game loads them.
/// </summary>
public class StageTests : GameTest
{
	private Main m_main;
	/// <summary>
	/// Replaced by the level loader on every play, prologue or arena load, so after a stage reload
	/// it refers to the newly built screen.
	/// </summary>
	private GamePlay m_play;
	private GameArenaLobby m_lobby;

	private SaveProperty Save { get { return m_main.SaveProperty; } }

	/// <summary>
	/// The child is parented before its active flag is set. Boxes and screens built with false
	/// start hidden, and tests read that flag to see whether one has opened.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.active = active;
		return child;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>A play screen with its HUD, camera, boxes and the player input; it wakes when activated.</summary>
	static T BuildPlay<T>() where T : GamePlay
	{
		GameObject screen = new GameObject("GamePlay");
		// The screen stays inactive while components are added and wired. Their wake-up code
		// therefore runs only when it is switched on at the end, after every HUD and box reference
		// is set.
		screen.active = false;
		screen.AddComponent<StageManager>();
		T play = screen.AddComponent<T>();
		MapSize map = screen.AddComponent<MapSize>();
		map.width = 1920f;
		map.height = 640f;
		Child<CameraScroll>(screen, "Camera");
		new GameObject("PlayerInput1").AddComponent<VirtualInput>();

		GameObject hud = play.m_hudRoot = Child(screen, "Hud");
		Gauge gauge = Child<Gauge>(hud, "HP");
		// The bar's x scale shows the HP ratio; the tower test expects 0.5 at half HP.
		gauge.m_bar = Child(gauge.gameObject, "Bar");
		play.m_hudGuage = gauge.gameObject;
		play.m_hudGold = Child<TextBox>(hud, "Gold").gameObject;
		play.m_hudCubicCount = Child<TextBox>(hud, "Cubic").gameObject;
		play.m_hudSkillSlot = Child<SkillSlot>(hud, "Skills").gameObject;
		play.m_hudSkillPoint = Child<FlatGauge>(hud, "SP").gameObject;
		Joystick stick = Child<Joystick>(hud, "Stick");
		stick.m_imageName = "ButtonImage";
		play.m_hudMoveController = stick.gameObject;
		play.m_monsterCountText = Child<TextBox>(hud, "Count");

		play.m_pause = Child(screen, "Pause");
		play.m_resume = Child(screen, "Resume", false);
		play.m_stageClear = Child(screen, "Clear", false);
		play.m_stageFail = Child(screen, "Fail", false);
		play.m_cubicMessageBox = Child(screen, "CubicBox", false);
		play.m_ressurectionMessabeBox = Child(screen, "ResurrectionBox", false);
		play.m_exitMessageBox = Child(screen, "ExitBox", false);
		play.m_reviewMessageBox = Child(screen, "ReviewBox", false);
		play.m_samsungReviewMessageBox = Child(screen, "SamsungReviewBox", false);
		// Only the arena has the time, record and difference fields, so Set assigns them by name.
		// The arena test later finds the Record and Difference boxes by these object names.
		if (play is GameArena)
		{
			Set(play, "m_timeText", Child<TextBox>(hud, "Time"));
			Set(play, "m_recordText", Child<TextBox>(hud, "Record"));
			Set(play, "m_differenceText", Child<TextBox>(hud, "Difference"));
		}
		screen.active = true;
		return play;
	}

	static GameArenaLobby BuildLobby()
	{
		GameObject screen = new GameObject("GameArenaLobby");
		// Kept inactive while wired, as with the play screen.
		screen.active = false;
		GameArenaLobby lobby = screen.AddComponent<GameArenaLobby>();
		lobby.m_previewPosition = Child(screen, "Preview");
		lobby.m_cameraScroll = Child<CameraScroll3D>(screen, "Camera");
		lobby.m_recordWaveText = Child<TextBox>(screen, "Wave");
		lobby.m_recordTimeText = Child<TextBox>(screen, "Time");
		lobby.m_rewardItemList = Child<RewardItemList>(screen, "Rewards");
		screen.active = true;
		return lobby;
	}

	/// <summary>The game with the save at the stage; the levels of this issue are built as they load.</summary>
	private void Start(int stage)
	{
		m_main = StartGame();
		m_main.Load();
		// Written before any level loads, so the first stage the play screen builds comes from
		// this value.
		Save.Stage.Value = stage;
		// The host calls this on each level load. Any level name not listed here builds nothing,
		// so the plain lobby loads empty.
		Host.LevelLoader = level =>
		{
			if ("GamePlay" == level) m_play = BuildPlay<GamePlay>();
			else if ("GamePrologue" == level) m_play = BuildPlay<GamePrologue>();
			else if ("GameArena" == level) m_play = BuildPlay<GameArena>();
			else if ("GameArenaLobby" == level) m_lobby = BuildLobby();
		};
	}

	private void Play(int stage)
	{
		Start(stage);
		m_main.GoToGamePlay();
		Host.Step();
		Host.Step();
		// Invincible so monsters cannot end a test by killing the knight; KillKnight and the
		// development window test turn this off.
		m_play.Player.SetInvincible(true);
	}

	private static List<Character> Monsters()
	{
		// FindAll returns a new list, so callers can damage its members while iterating. Only
		// active characters on the Hostile layer count, which leaves out the fallen once they go
		// inactive.
		return World.Instance.m_characterList.FindAll(rhs => rhs.gameObject.active && LayerMask.NameToLayer("Hostile") == rhs.gameObject.layer);
	}

	/// <summary>The knight strikes down every monster standing, and the fallen go.</summary>
	private void KillWave()
	{
		foreach (Character monster in Monsters())
			monster.Damage(m_play.Player, 1e6f);
		// 1.5 s of simulated time lets the fallen leave and the stage manager react before
		// anything is checked.
		Host.Run(1.5f);
	}

	private void ClearStage()
	{
		// Runs at most ten rounds and stops as soon as the stage reports clear. A stage that needs
		// more rounds fails the assert below.
		for (int i = 0; i < 10 && !m_play.m_stageManager.IsClear; ++i)
			KillWave();
		Assert.True(m_play.m_stageManager.IsClear);
	}

	private static string Message(string effect)
	{
		// If the clone is absent, Find returns null and the test fails with an exception rather
		// than a mismatch.
		return GameObject.Find(effect + "(Clone)").GetComponent<TextSetter>().m_text;
	}

	[Fact]
	public void TowerStageRunsItsWavesAndTheElevatorRaisesTheStage()
	{
		Play(2);
		// The shown floor counts down from the save's stage: 101 minus the stage. Stage 2 shows
		// Tower 99, stage 100 Tower 1 and stage 1 Tower 100.
		Assert.Equal("Tower 99", Message("effect_self_stagestart_message"));
		// The counter reads kills over the stage total. The first KillWave counts two kills while
		// one monster is still standing.
		Assert.Equal("0/3", m_play.m_monsterCountText.Text);
		int gold = Save.Gold.Value;

		KillWave();
		Assert.Equal("2/3", m_play.m_monsterCountText.Text);
		Assert.Single(Monsters());
		ClearStage();
		Assert.Equal("3/3", m_play.m_monsterCountText.Text);
		Assert.True(Save.Gold.Value > gold);
		Assert.True(Save.PlayTime.Value > 0);
		// The HUD follows the save's gold, cubic and HP.
		Save.Cubic.Value = 3;
		Save.HP.Value = m_play.Player.MaxHP.Value / 2;
		Assert.Equal(Save.Gold.Value.ToString(), m_play.m_hudGold.GetComponent<TextBox>().Text);
		Assert.Equal("3", m_play.m_hudCubicCount.GetComponent<TextBox>().Text);
		// Half of max HP gives a bar x scale of 0.5, compared to three decimals.
		Assert.Equal(0.5f, m_play.m_hudGuage.GetComponent<Gauge>().m_bar.transform.localScale.x, 3);

		Elevator elevator = GameObject.Find("Elevator(Clone)").GetComponent<Elevator>();
		Assert.False(m_play.m_stageClear.active);
		// Standing on the spawned elevator for one frame opens the clear screen.
		m_play.Player.transform.position = elevator.transform.position;
		Host.Step();
		Assert.True(m_play.m_stageClear.active);

		// Success raises the save's stage by one, from 2 to 3, and loads the lobby.
		m_play.GoToGameLobbyForSuccess();
		Host.Step();
		Assert.Equal(3, Save.Stage.Value);
		Assert.Equal("GameLobby", Application.loadedLevelName);
	}

	[Fact]
	public void ReviewStageOpensTheReviewBoxOnlyOnTheFirstClear()
	{
		// Stage 30 with no earlier clear stops at the review box, and the stage stays 30 until the
		// box is answered.
		Play(30);
		int cubic = Save.Cubic.Value;
		m_play.GoToGameLobbyForSuccess();
		Assert.True(m_play.m_reviewMessageBox.active);
		Assert.Equal(30, Save.Stage.Value);
		// The box's review answer opens the market page and leads on.
		m_play.SendMessage("ReviewGame");
		Assert.Equal(31, Save.Stage.Value);
		// The review answer adds 3 cubics and opens the store page.
		Assert.Equal(cubic + 3, Save.Cubic.Value);
		Assert.Contains("market://details?id=com.example.game", Host.OpenedUrls);
		// Its cancel answer leads on too.
		Save.Stage.Value = 30;
		m_play.GoToGameLobbyForReviewCancel();
		Assert.Equal(31, Save.Stage.Value);

		Save.Stage.Value = 30;
		// With a clear count of 1 the box is skipped and the stage goes straight to 31.
		Save.ClearCount.Value = 1;
		m_play.GoToGameLobbyForSuccess();
		Assert.Equal(31, Save.Stage.Value);
	}

	[Fact]
	public void PauseResumeAndExitRestoreTheStart()
	{
		Play(2);
		float hp = Save.HP.Value;
		int gold = Save.Gold.Value;

		m_play.TogglePause();
		// Pausing freezes time and sets the IsAbleToQuit preference to 0; resuming sets it back to
		// 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0, PlayerPrefs.GetInt("IsAbleToQuit"));
		Assert.True(m_play.m_exitMessageBox.active);
		m_play.TogglePause();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("IsAbleToQuit"));

		// Gold and HP changed during the stage are dropped on exit and return to the values read
		// when it started.
		Save.Gold.Value += 500;
		Save.HP.Value = 1f;
		m_play.TogglePause();
		m_play.GoToGameLobbyForExit();
		Assert.Equal(hp, Save.HP.Value);
		Assert.Equal(gold, Save.Gold.Value);
		Assert.Equal(1f, Time.timeScale);
	}

	private void KillKnight()
	{
		m_play.Player.SetInvincible(false);
		// Damage with no attacker; the 1.5 s run lets the death play out.
		m_play.Player.Damage(null, 1e6f);
		Host.Run(1.5f);
	}

	[Fact]
	public void DeathShowsTheFailScreenAndACubicResurrects()
	{
		Play(2);
		// One cubic pays for exactly one resurrection, leaving 0.
		Save.Cubic.Value = 1;
		KillWave();
		KillKnight();
		Assert.True(m_play.m_stageFail.active);

		m_play.OpenResurrectionBox();
		Assert.True(m_play.m_ressurectionMessabeBox.active);
		m_play.ResurrectPlayer();
		Assert.Equal(0, Save.Cubic.Value);
		// Resurrection refills HP to the maximum.
		Assert.Equal(m_play.Player.MaxHP.Value, Save.HP.Value);
		Host.Step();
		Assert.True(m_play.Player.gameObject.active);
		// The resurrected knight keeps his kills.
		Assert.Equal("2/3", m_play.m_monsterCountText.Text);
	}

	[Fact]
	public void DeathWithoutCubicReturnsToTheLobbyWeakened()
	{
		Play(2);
		Save.Cubic.Value = 0;
		KillKnight();
		// Without a cubic, opening the box sends the knight to the lobby with HP at a tenth of max
		// and one death counted.
		m_play.OpenResurrectionBox();
		Host.Step();
		Assert.Equal(m_play.Player.MaxHP.Value * 0.1f, Save.HP.Value, 3);
		Assert.Equal(1, Save.DeathCount.Value);
		Assert.Equal("GameLobby", Application.loadedLevelName);
	}

	[Fact]
	public void TopStageEndsWithTheDevilFaceAndRestarts()
	{
		Play(100);
		Assert.Equal("Tower 1", Message("effect_self_stagestart_message"));
		ClearStage();
		// Stage 100 is the top. Clearing it plays the ending scene, whose face mesh is showing 14
		// s later and whose message follows.
		Host.Run(14f);
		Transform face = GameObject.Find("EndingScene(Clone)").transform.FindChild("objobjdefault");
		Assert.True(face.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		Assert.Equal("Thank you for playing..!", Message("effect_self_endingmessage"));
		// Six more seconds grant the devil face item, reset the stage to 1 and set the clear count
		// to 1.
		Host.Run(6f);
		Assert.Contains(Save.OwnedItems, rhs => rhs.Value == Table<ItemProperty>.GetProperty("Knight_Unique_Devil_Face").ID);
		Assert.Equal(1, Save.Stage.Value);
		Assert.Equal(1, Save.ClearCount.Value);
		Assert.Equal("GameLobby", Application.loadedLevelName);
	}

	[Fact]
	public void OpeningEventPlaysItsSceneThenStartsTheStage()
	{
		// Stage 1 plays the opening scene first with no player yet. After 8 s the scene is gone
		// and Tower 100 starts with monsters.
		Start(1);
		m_main.GoToGamePlay();
		Host.Step();
		Assert.Null(m_play.Player);
		Assert.NotNull(GameObject.Find("OpeningScene(Clone)"));

		Host.Run(8f);
		Assert.NotNull(m_play.Player);
		Assert.Null(GameObject.Find("OpeningScene(Clone)"));
		Assert.Equal("Tower 100", Message("effect_self_stagestart_message"));
		Assert.NotEmpty(Monsters());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PrologueArrestResetsTheSaveAndStartsPlay(bool won)
	{
		Start(5);
		// Stage 5 and 777 gold are set only so the reset the prologue does can be seen.
		Save.Gold.Value = 777;
		m_main.GoToPrologue();
		Host.Step();
		Host.Step();
		Assert.Equal("Prologue", Message("effect_self_stagestart_message"));
		// The prologue equips the KnightSet1 helmet.
		Assert.Equal(Table<EquipSlotSet>.GetProperty("KnightSet1").Head, Table<ItemProperty>.GetProperty(Save.Helmet.Value).Name);

		if (won)
			ClearStage();
		else
		{
			KillKnight();
			Assert.NotEmpty(Monsters());
			// Once the knight falls, the remaining monsters are left with no AI state.
			Assert.All(Monsters(), rhs => Assert.Null(rhs.StateManager.GetCurrentState(StateGroupType.AI)));
		}
		// Whether the knight won or fell, the arrest scene appears after 3.5 s. Seven seconds
		// later GamePlay loads at stage 1, the prologue is marked clear and the owned item IDs are
		// exactly this list.
		Host.Run(3.5f);
		Assert.NotNull(GameObject.Find("ArrestingScene(Clone)"));
		Host.Run(7f);
		Assert.Equal("GamePlay", Application.loadedLevelName);
		Assert.Equal(1, Save.Stage.Value);
		Assert.Equal(1, Save.IsClearPrologueStage.Value);
		Assert.Equal(new[] { 1, 9, 56 }, Save.OwnedItems.ConvertAll(rhs => rhs.Value));
	}

	[Fact]
	public void ArenaLobbyShowsTheRecordAndRewardsAndStartsTheArena()
	{
		Start(1);
		// Two records are stored. The wave text shows their count and the time text their summed
		// clear times: 40 + 3685.5 = 3725.5 s, which is 1 h 2 min 5.5 s.
		m_main.ArenaSaveProperty.AddArenaRecord("Default", 201, 40f);
		m_main.ArenaSaveProperty.AddArenaRecord("Default", 202, 3685.5f);
		m_main.GoToGameArenaLobby();
		Host.Step();
		Host.Step();
		Assert.NotNull(m_lobby.m_previewCharacter);
		Assert.Equal("Record Of Wave : 2", m_lobby.m_recordWaveText.Text);
		Assert.Equal("Record Of Time : 1:02:05.5", m_lobby.m_recordTimeText.Text);
		Assert.Equal(2, m_lobby.m_rewardItemList.GetComponentsInChildren<ItemIcon>(true).Length);

		m_lobby.OpenRanking();
		Host.Step();
		// The test expects ranking to fail to connect and show its message box.
		Assert.NotNull(GameObject.Find("CannotConnectRankingServerMessageBox(Clone)"));

		m_lobby.GoToGameArena();
		Host.Step();
		Assert.Equal("GameArena", Application.loadedLevelName);
		// Arena stage numbers start at 201 for wave 1.
		Assert.Equal(201, m_play.m_stageManager.StageNumber);
	}

	private void EnterArena()
	{
		Start(1);
		m_main.GoToGameArena("Default");
		Host.Step();
		Host.Step();
		m_play.Player.SetInvincible(true);
	}

	[Fact]
	public void ArenaWavesRecordTimesAndReward()
	{
		EnterArena();
		// A 30 s record for wave 2 is stored after entering, so the wave 2 HUD compares against
		// it.
		m_main.ArenaSaveProperty.AddArenaRecord("Default", 202, 30f);
		Assert.Equal("Wave 1", Message("effect_self_stagestart_message"));
		int gold = Save.Gold.Value;
		ClearStage();
		Host.Step();
		// Wave 1 pays an item, Sword2, rather than gold, and records its clear under index 201.
		Assert.Equal(gold, Save.Gold.Value);
		Assert.Contains(Save.OwnedItems, rhs => rhs.Value == Table<ItemProperty>.GetProperty("Sword2").ID);
		Assert.NotNull(GameObject.Find("effect_self_reward_item_message(Clone)"));
		Assert.Single(m_main.ArenaSaveProperty.ArenaRecords["Default"], rhs => rhs.StageIndex.Value == 201);

		Host.Run(3.5f);
		Assert.Null(GameObject.Find("effect_self_reward_item_message(Clone)"));
		Assert.Equal(202, m_play.m_stageManager.StageNumber);
		Assert.Equal("Record\n0:30.00", GameObject.Find("Record").GetComponent<TextBox>().Text);
		Assert.Equal("Wave 2", Message("effect_self_stagestart_message"));
		ClearStage();
		Host.Step();
		// Wave 2 pays gold in whole hundreds, at least 200.
		Assert.Equal(0, (Save.Gold.Value - gold) % 100);
		Assert.True(Save.Gold.Value - gold >= 200);
		// Faster than the record: the difference is negative.
		Assert.Matches(@"^\(-0:\d\d\.\d\d\)$", GameObject.Find("Difference").GetComponent<TextBox>().Text);
		ArenaRecord record = m_main.ArenaSaveProperty.ArenaRecords["Default"].Find(rhs => rhs.StageIndex.Value == 202);
		// The faster clear replaces the stored 30 s record.
		Assert.True(record.ClearTime.Value < 30f);
		Host.Run(3.5f);
		Assert.Null(GameObject.Find("effect_self_reward_gold_message(Clone)"));
	}

	[Fact]
	public void ArenaRankingWindowFiltersTheNameAndSendsTheRank()
	{
		EnterArena();
		// Port 0 lets the system pick a free loopback port. The client's game server is pointed at
		// it so the rank request lands on this listener.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		m_main.Client.GameServer.m_port = ((IPEndPoint)listener.LocalEndpoint).Port;
		ClearStage();
		Host.Run(3.5f);
		ClearStage();
		Host.Step();
		// Dying after two waves, then enabling ranking mode, brings up the name entry.
		KillKnight();
		((GameArena)m_play).EnableRegisterRankingMode();

		// An empty name keeps the arena loaded.
		Host.QueueText("");
		Host.Click("Register");
		Host.Step();
		Assert.NotEqual("GameArenaLobby", Application.loadedLevelName);

		// Only letters and digits are kept, cut to eight: "ab c!123456789" becomes "abc12345".
		Host.QueueText("ab c!123456789");
		Host.Click("Register");
		Host.Step();
		Host.Step();
		Assert.Equal("GameArenaLobby", Application.loadedLevelName);
		// The rank goes with the name's first 8 letters and digits.
		Assert.True(listener.Server.Poll(1000000, SelectMode.SelectRead));
		using (Socket peer = listener.AcceptSocket())
		{
			peer.ReceiveTimeout = 1000;
			byte[] request = new byte[64];
			// One Receive into 64 bytes; the body is everything after the first 8 bytes.
			byte[] body = request.Skip(8).Take(peer.Receive(request) - 8).ToArray();
			// The body is decoded in place, using bytes 4 to 7 of the request as the key.
			Weldato.Security.RC4DeCode(body, 0, body.Length, request.Skip(4).Take(4).ToArray());
			// Byte 6 of the decoded body holds the name's length, which counts a trailing zero;
			// the name starts at byte 7.
			Assert.Equal("abc12345\0", Encoding.ASCII.GetString(body, 7, body[6]));
		}
		listener.Stop();
		m_main.Client.GameServer.Disconnect();
		// The lobby is reached after ranking with HP at a tenth of the preview character's max.
		Assert.Equal(m_lobby.m_previewCharacter.MaxHP.Value * 0.1f, Save.HP.Value, 3);
	}

	[Fact]
	public void ArenaExitRestoresHPAndGold()
	{
		EnterArena();
		float hp = Save.HP.Value;
		int gold = Save.Gold.Value;
		// As with the tower exit, these changes are dropped when the arena is left.
		Save.Gold.Value += 300;
		Save.HP.Value = 1f;
		((GameArena)m_play).GoToGameArenaLobbyForExit();
		Host.Step();
		Assert.Equal(hp, Save.HP.Value);
		Assert.Equal(gold, Save.Gold.Value);
		Assert.Equal("GameArenaLobby", Application.loadedLevelName);
	}

	[Fact]
	public void DevelopmentWindowPausesWavesReloadsStagesSpawnsAndEquips()
	{
		Play(2);
		DevelopmentWindow window = new GameObject("Debug").AddComponent<DevelopmentWindow>();
		Host.Step();
		// Stage 2 has two waves, and the window shows the wave count and the current wave.
		Assert.Contains("TotalWave : 2   CurrentWave : 1", Host.Labels);

		// "Pause Wave" holds the next wave back until it is turned off again.
		Host.Click("Pause Wave");
		// With waves paused, clearing wave 1 spawns nothing new.
		KillWave();
		Assert.Empty(Monsters());
		Assert.Contains("TotalWave : 2   CurrentWave : 1", Host.Labels);
		Host.Click("Pause Wave");
		Host.Step();
		Host.Step();
		Assert.Contains("TotalWave : 2   CurrentWave : 2", Host.Labels);
		Assert.NotEmpty(Monsters());

		// The monster list starts on "None": Generate adds nothing.
		int count = Monsters().Count;
		Host.Click("Generate");
		Host.Step();
		Assert.Equal(count, Monsters().Count);
		Host.Click("Goblin");
		Host.Step();
		Host.Click("Generate");
		Host.Step();
		Assert.Equal(count + 1, Monsters().Count);

		// Sets the window's toolbar to index 1 before Sword2 is picked.
		Host.QueueToolbar(1);
		Host.Click("Sword2");
		Host.Step();
		m_play.Player.SetInvincible(false);
		Host.Click("Equip");
		// Turns invincibility back on after it was cleared above.
		Host.Click("Is Invincible");
		Host.Step();
		Assert.Contains(Save.WeaponsInSlot, rhs => rhs.Value == Table<ItemProperty>.GetProperty("Sword2").ID);
		Assert.True(m_play.Player.IsInvincible);

		Host.Click("Close");
		Host.Step();
		Assert.False(window.enabled);

		// Reopens the window that Close disabled.
		window.ToggleDevelopmentWindow();
		Host.QueueToolbar(0);
		// The slider value 7.6 is cut to stage 7, not rounded to 8. Apply then reloads GamePlay at
		// that stage, and the loader builds a new m_play.
		Host.QueueSlider(7.6f);
		Host.Click("Apply");
		Host.Step();
		Assert.Equal(7, Save.Stage.Value);
		Assert.Equal("GamePlay", Application.loadedLevelName);
		Assert.Equal(7, m_play.m_stageManager.StageNumber);
	}
}
