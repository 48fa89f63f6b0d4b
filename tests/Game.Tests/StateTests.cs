/*
 * Exercises the game's screen states and input controls by driving a simulated host: helpers move
 * the mouse, press Escape and step frames through Host, and the tests then assert on the state
 * manager, the loaded level, save data, PlayerPrefs and the sounds, URLs and quit the host
 * records. Screen tests start with StartGame or StartAtMenu, which runs three simulated seconds so
 * the logo has passed. Control tests build buttons with Make and call MakeInputDevices before the
 * first Step so that input reaches them. Receiver and Probe record, in order, the actions and
 * touch events the controls deliver, so a test can compare whole sequences.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the menu, lobby and options screens, quitting, touch input and the disablers.
/// </summary>
public class StateTests : GameTest
{
	/// <summary>Receives the actions of the controls under test.</summary>
	public class Receiver : MonoBehaviour
	{
		/// <summary>
		/// One entry per received action, in arrival order, so a test can check both which handlers
		/// ran and how many times.
		/// </summary>
		public List<string> m_calls = new List<string>();
		/// <summary>
		/// Overwritten by every handler, so after a drag that fires two actions it holds the
		/// parameter of the later one.
		/// </summary>
		public ReactionParameter m_last;

		public void Hit(ReactionParameter parameter) { m_calls.Add("Hit"); m_last = parameter; }
		public void Out(ReactionParameter parameter) { m_calls.Add("Out"); m_last = parameter; }
		public void In(ReactionParameter parameter) { m_calls.Add("In"); m_last = parameter; }
	}

	/// <summary>A button that records the touches it gets.</summary>
	public class Probe : Button
	{
		/// <summary>
		/// Lists the touch events in the order the input code calls them, for example Begin,
		/// DragStart, Move, End for a press that is dragged and then released.
		/// </summary>
		public List<string> m_touches = new List<string>();

		public override void TouchBegin(TouchResult result) { m_touches.Add("Begin"); base.TouchBegin(result); }
		public override void TouchEnd(TouchResult result) { m_touches.Add("End"); base.TouchEnd(result); }
		/// <summary>
		/// Move, DragStart and Dbl only record and skip the base call; only Begin and End reach the
		/// Button logic that fires the action.
		/// </summary>
		public override void TouchMove(TouchResult result) { m_touches.Add("Move"); }
		public override void DragStart(TouchResult result) { m_touches.Add("DragStart"); }
		public override void DblTouch(TouchResult result) { m_touches.Add("Dbl"); }
	}

	/// <summary>
	/// Adds 10 to x and uses a fixed y of 10, so Press(200f, …) puts the mouse at (210, 10), the
	/// same point as Tap(210f, 10f); one Step follows so each change is seen in its own frame.
	/// </summary>
	static void Press(float x, bool pressed)
	{
		Host.SetMouse(new Vector3(x + 10f, 10f, 0f), pressed);
		Host.Step();
	}

	static void Click(float x)
	{
		Press(x, true);
		Press(x, false);
	}

	/// <summary>
	/// Presses Escape and releases it in two separate frames, so each call produces exactly one
	/// key-down.
	/// </summary>
	static void Back()
	{
		Host.SetKey(KeyCode.Escape, true);
		Host.Step();
		Host.SetKey(KeyCode.Escape, false);
		Host.Step();
	}

	/// <summary>
	/// The Knight's base HP scaled by one plus the HPRatio of the saved helmet and chest; with base
	/// 100 and ratios 0.1 and 0.2 it gives 100 × 1.3 = 130.
	/// </summary>
	static float MaxHP(SaveProperty save)
	{
		return Table<CharacterProperty>.GetProperty("Knight").HP * (1f
			+ Table<ItemProperty>.GetProperty(save.Helmet.Value).HPRatio + Table<ItemProperty>.GetProperty(save.Chest.Value).HPRatio);
	}

	static StateManager States(Main main)
	{
		return main.m_stateManager;
	}

	/// <summary>
	/// Three seconds is enough to pass the logo, which the first test shows still showing at 2 s
	/// and gone by 3 s.
	/// </summary>
	Main StartAtMenu()
	{
		Main main = StartGame();
		Host.Run(3f);
		return main;
	}

	[Fact]
	public void StartSetsUpThenShowsTheLogoAndGoesToTheMenu()
	{
		Main main = StartGame();

		Assert.Equal(1, PlayerPrefs.GetInt("IsAbleToQuit"));
		Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.True(SaveProperty.IsExistSaveData);
		Assert.NotNull(main.SaveProperty);
		Assert.NotNull(main.ArenaSaveProperty);
		Assert.NotNull(ResourceManager.Instance.RetrieveUI("QuitMessageBox"));
		Assert.NotEmpty(ResourceManager.Instance.m_effectDictionary);
		Assert.All(ResourceManager.Instance.m_effectDictionary.Values, effect => Assert.Null(effect.GetComponent<EffectElement>()));
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GameLogo));
		Assert.Equal("GameLogo", Application.loadedLevelName);

		Host.Run(2f);
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GameLogo));

		Host.Run(1f);
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GameMenu));
		Assert.Equal("GameMenu", Application.loadedLevelName);
		Assert.True(main == GameObject.Find("GameApplication").GetComponent<Main>());
		// A full garbage collection every 5 seconds.
		int collections = System.GC.CollectionCount(2);
		// The clock is at 3 s here, so 2.1 more seconds carries it past 5 s, when the periodic
		// full collection must have run at least once.
		Host.Run(2.1f);
		Assert.True(System.GC.CollectionCount(2) > collections);

		// Registering again keeps the current screen.
		main.RegisterGameState();
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GameMenu));
	}

	[Fact]
	public void ScreensSwitchLevelsAndReloadLoadsGamePlayAgain()
	{
		Main main = StartAtMenu();

		// The level change shows up after one Step, not within the call itself.
		main.GoToGameReload();
		Host.Step();
		Assert.Equal("GamePlay", Application.loadedLevelName);

		main.GoToGameArena("Default");
		Host.Step();
		Assert.Equal("GameArena", Application.loadedLevelName);
		Assert.Equal("Default", ((GameArenaState)States(main).GetState(StateGroupType.Game, StateType.GameArena)).ArenaKind);
	}

	[Fact]
	public void MenuRunAloneBuildsTheApplicationAndGoesToItself()
	{
		// No StartGame here: the menu alone must create the GameApplication object with its Main
		// and put the state manager on the menu.
		GameMenu menu = Make<GameMenu>("GameMenu");
		Host.Step();

		Main main = GameObject.Find("GameApplication").GetComponent<Main>();
		Assert.True(menu.m_main == main);
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GameMenu));
		Assert.Equal("GameMenu", Application.loadedLevelName);
	}

	[Fact]
	public void MenuStartButtonGoesToTheLobbyAndWeldatoButtonsOpenTheirPages()
	{
		Host.Platform = RuntimePlatform.Android;
		Main main = StartAtMenu();
		GameMenu menu = Make<GameMenu>("GameMenu");
		Button start = Make<Button>("Start", 200f);
		start.Target = menu;
		start.Action = "StartGame";
		MakeInputDevices();
		Host.Step();

		// Each call opens one URL; the third one, the more-games page, must carry the device, game
		// and platform query values.
		menu.OpenWeldatoOn();
		menu.OpenWeldatoForum();
		menu.OpenWeldatoMoreGames();
		Assert.Equal(3, Host.OpenedUrls.Count);
		Assert.Contains("deviceid=test-device&gameid=0007&platform=0405", Host.OpenedUrls[2]);

		// On Android the mouse is off and a touch presses the button.
		Click(200f);
		Assert.Equal("GameMenu", Application.loadedLevelName);
		Tap(210f, 10f);
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GameLobby));
		Assert.Equal("GameLobby", Application.loadedLevelName);
	}

	/// <summary>
	/// Filled by OpenLobby with the lobby's fields by name; Text throws if a name is missing or its
	/// component is not a TextBox.
	/// </summary>
	Dictionary<string, Component> m_lobby = new Dictionary<string, Component>();
	static readonly string[] LobbyButtons = { "m_shopButton", "m_arenaButton", "m_optionButton" };

	string Text(string field)
	{
		return ((TextBox)m_lobby[field]).Text;
	}

	[Fact]
	public void LobbyShowsTheRecordsAndHPAndSwitchesScreens()
	{
		Main main = StartAtMenu();
		SaveProperty save = main.SaveProperty;
		GameLobby lobby = OpenLobby(m_lobby);
		Host.Step();

		// With the prologue not yet cleared, the lobby shows the prologue stage, hides the shop,
		// arena and option buttons, and GoToGamePlay leads to the prologue instead of play.
		Assert.Equal("Prologue Stage", Text("m_stageTextBox"));
		Assert.All(LobbyButtons, field => Assert.False(m_lobby[field].gameObject.active));
		lobby.GoToGamePlay();
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GamePrologue));
		Host.Step();

		save.IsClearPrologueStage.Value = 1;
		save.Stage.Value = 5;
		save.ClearCount.Value = 2;
		save.TotalMonsterKillCount.Value = 30;
		save.TotalAcquiredGold.Value = 400;
		save.DeathCount.Value = 3;
		// 7384 seconds is 2 × 3600 + 3 × 60 + 4, which the lobby shows as "2:03:04".
		save.PlayTime.Value = 7384f;
		lobby = OpenLobby(m_lobby);
		Host.Step();

		Assert.Equal("Tower 96", Text("m_stageTextBox"));
		Assert.Equal("Clear Count : 2", Text("m_clearCountTextBox"));
		Assert.Equal("Total Monster Kill Count : 30", Text("m_totalMonterKillCountTextBox"));
		Assert.Equal("Total Acquired Gold : 400 G", Text("m_totalAcquiredGoldTextBox"));
		Assert.Equal("Death Count : 3", Text("m_deathCountTextBox"));
		Assert.Equal("PlayTime : 2:03:04", Text("m_playTimeTextBoxTextBox"));
		Assert.All(LobbyButtons, field => Assert.True(m_lobby[field].gameObject.active));

		// The gauge's x scale follows the ratio of HP to MaxHP without a Step, so a quarter of the
		// maximum gives 0.25.
		save.HP.Value = MaxHP(save) / 4f;
		Assert.Equal(0.25f, m_lobby["m_hudGauge"].transform.localScale.x, 3);

		lobby.RequestFullVersion();
		Assert.NotNull(GameObject.Find("RequestFullVersionMessageBox1(Clone)"));

		// Holding A adds nothing in a release build; once IsDebugBuild is set, the next frame adds
		// 100 cubic.
		int cubic = save.Cubic.Value;
		Host.SetKey(KeyCode.A, true);
		Host.Step();
		Assert.Equal(cubic, save.Cubic.Value);
		Host.IsDebugBuild = true;
		Host.Step();
		Assert.Equal(cubic + 100, save.Cubic.Value);

		lobby.GoToGamePlay();
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GamePlay));
		lobby.GoToShop();
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GameShop));
		lobby.GoToGameArenaLobby();
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GameArenaLobby));
		lobby.GoToGameOption();
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GameOption));
		lobby.GoToGameMenu();
		Assert.True(States(main).IsEnable(StateGroupType.Game, StateType.GameMenu));
	}

	/// <summary>
	/// Wires two check boxes at x 0 and 200 to the option screen's toggle actions, and a joystick
	/// that stands for the move controller whose size and transparency the sliders set.
	/// </summary>
	GameOption MakeOption(out Joystick joystick)
	{
		GameOption option = Make<GameOption>("GameOption");
		option.m_bgm = Make<CheckBox>("BGM", 0f);
		option.m_sound = Make<CheckBox>("Sound", 200f);
		option.m_bgm.m_checkImage = new GameObject("BGMCheck");
		option.m_sound.m_checkImage = new GameObject("SoundCheck");
		option.m_bgm.Target = option.m_sound.Target = option;
		option.m_bgm.Action = "ToggleBGM";
		option.m_sound.Action = "ToggleSound";
		option.m_resetMessageBox = new GameObject("ResetMessageBox");
		option.m_creditContents = new GameObject("Credits");
		option.m_creditContents.active = false;
		joystick = Make<Joystick>("MoveController", 400f);
		option.m_moveController = joystick.gameObject;
		MakeInputDevices();
		return option;
	}

	[Fact]
	public void OptionCheckBoxesTurnMusicAndSoundsOffAndOn()
	{
		StartAtMenu();
		Joystick joystick;
		GameOption option = MakeOption(out joystick);
		Host.Step();
		// Both boxes start checked because the first start stored 1 for BGM and Sound.
		Assert.True(option.m_bgm.Checked);
		Assert.True(option.m_sound.m_checkImage.active);

		SoundManager.Instance.PlayMusic("bgm_menu");
		Assert.Contains("bgm_menu", Host.Sounds);

		// Unchecking BGM stores 0, stops the playing music and makes later PlayMusic calls silent;
		// checking it again stores 1 and starts music again.
		Click(0f);
		Assert.False(option.m_bgm.Checked);
		Assert.Equal(0, PlayerPrefs.GetInt("BGM"));
		Assert.False(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
		Host.Sounds.Clear();
		SoundManager.Instance.PlayMusic("bgm_lobby");
		Assert.Empty(Host.Sounds);

		Click(0f);
		Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
		Assert.Contains("bgm_lobby", Host.Sounds);

		// The Sound box gates PlaySound in the same way as BGM gates PlayMusic and also hides its
		// check image.
		Click(200f);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.False(option.m_sound.m_checkImage.active);
		Host.Sounds.Clear();
		SoundManager.Instance.PlaySound("bgm_stage");
		Assert.Empty(Host.Sounds);
		Click(200f);
		SoundManager.Instance.PlaySound("bgm_stage");
		Assert.Contains("bgm_stage", Host.Sounds);
	}

	[Fact]
	public void OptionResetDataCreditsAndControllerSliders()
	{
		Main main = StartAtMenu();
		SaveProperty save = main.SaveProperty;
		save.Stage.Value = 7;
		save.ClearCount.Value = 1;
		save.TotalMonsterKillCount.Value = 50;
		save.DeathCount.Value = 4;
		save.HP.Value = 1f;
		int resetCount = save.ResetCount.Value;
		main.ArenaSaveProperty.AddArenaRecord("Default", 1, 10f);
		Joystick joystick;
		GameOption option = MakeOption(out joystick);
		// Queued slider values are consumed in order: the first sets the controller size and the
		// second its transparency, and both are written to PlayerPrefs.
		Host.QueueSlider(1.1f);
		Host.QueueSlider(0.3f);
		Host.Step();

		Assert.Equal(1.1f, joystick.transform.localScale.x);
		Assert.Equal(1.1f, PlayerPrefs.GetFloat("ControllerSize"));
		Assert.Equal(0.3f, joystick.TouchableImage.renderer.material.color.a);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("ControllerTransparent"));

		// Reset puts the stage back to 1, clears the counters and arena records, refills HP to
		// MaxHP, raises ResetCount by one, and the result is already saved on disk.
		option.OpenResetDataMessageBox();
		option.ResetGame();
		Assert.False(option.m_resetMessageBox.active);
		Assert.Equal(1, save.Stage.Value);
		Assert.Equal(0, save.ClearCount.Value + save.TotalMonsterKillCount.Value + save.DeathCount.Value);
		Assert.Equal(resetCount + 1, save.ResetCount.Value);
		Assert.Equal(MaxHP(save), save.HP.Value);
		Assert.Empty(main.ArenaSaveProperty.ArenaRecords);
		Assert.Equal(resetCount + 1, Saved().ResetCount.Value);

		option.ShowCredits();
		// While the credits are open, a queued slider value leaves the controller size at 1.1.
		Host.QueueSlider(0.9f);
		Host.Step();
		Assert.Equal(1.1f, joystick.transform.localScale.x);
		option.CloseCredit();
		Assert.False(option.m_creditContents.active);
	}

	[Fact]
	public void AndroidBackKeyOpensOneQuitBoxOutsideTheLogoWhileQuittingIsAllowed()
	{
		Host.Platform = RuntimePlatform.Android;
		Main main = StartGame();
		// During the logo the back key opens no box, and it opens none while IsAbleToQuit is 0.
		Back();
		Assert.Null(main.m_quitMessageBox);

		Host.Run(3f);
		PlayerPrefs.SetInt("IsAbleToQuit", 0);
		Back();
		Assert.Null(main.m_quitMessageBox);

		PlayerPrefs.SetInt("IsAbleToQuit", 1);
		Back();
		// A second back key while the box is open keeps the same instance instead of stacking
		// another.
		GameObject box = main.m_quitMessageBox;
		Assert.Equal("QuitMessageBox(Clone)", box.name);
		Back();
		Assert.Same(box, main.m_quitMessageBox);

		// Its cancel button closes it and the next back key opens a new one; its quit button saves
		// the game and quits. A cleared stage is kept in memory until a save point.
		MakeInputDevices();
		// Tapping (520, 200) hits the box's cancel button and (260, 200) its quit button.
		Tap(520f, 200f);
		Assert.True(null == main.m_quitMessageBox);
		int stage = main.SaveProperty.Stage.Value;
		// The stage change exists only in memory until quitting, which must save it before the
		// host quits.
		main.SaveProperty.Stage.Value += 1;
		Back();
		Assert.True(null != main.m_quitMessageBox);
		Tap(260f, 200f);
		Assert.True(Host.HasQuit);
		Assert.Equal(stage + 1, Saved().Stage.Value);
	}

	[Fact]
	public void MouseTouchesTheNearestEnabledVisibleControl()
	{
		// Back and Front overlap at x 0 with depths 5 and 1; Front is nearer, so it takes the
		// touch until it is disabled.
		Receiver receiver = Make<Receiver>("Receiver");
		Probe back = Make<Probe>("Back", 0f, 5f);
		Probe front = Make<Probe>("Front", 0f, 1f);
		Probe other = Make<Probe>("Other", 200f);
		back.Target = front.Target = other.Target = receiver;
		back.Action = front.Action = other.Action = "Hit";
		MakeInputDevices();
		Host.Step();

		// Press, drag, release: the pressed control gets them all and fires on itself only.
		Press(0f, true);
		// Moving to (20, 15) with the button held starts a drag; Front still gets the release, and
		// the action fires once with Front as owner.
		Host.SetMouse(new Vector3(20f, 15f, 0f), true);
		Host.Step();
		Press(0f, false);
		Assert.Equal(new[] { "Begin", "DragStart", "Move", "End" }, front.m_touches);
		Assert.Empty(back.m_touches);
		Assert.Equal(new[] { "Hit" }, receiver.m_calls);
		Assert.True(front == receiver.m_last.owner);

		// A second press within half a second is a double touch.
		Click(0f);
		Assert.Contains("Dbl", front.m_touches);

		// Released elsewhere: no action.
		Press(0f, true);
		// Pressed on Front but released over Other: no action, so the count stays at the earlier
		// two Hits.
		Press(200f, false);
		Assert.Equal(2, receiver.m_calls.Count);

		// Disabled, hidden or inactive controls take no touch.
		front.Disable();
		// Front is disabled, so this click goes through to Back and fires a third Hit with Back as
		// owner.
		Click(0f);
		Assert.Equal(3, receiver.m_calls.Count);
		Assert.True(back == receiver.m_last.owner);
		// A hidden image and an inactive object both stop a control from taking touches, so
		// neither click adds a call.
		back.TouchableImage.renderer.enabled = false;
		other.gameObject.active = false;
		Click(0f);
		Click(200f);
		Assert.Equal(3, receiver.m_calls.Count);
	}

	[Fact]
	public void RadioButtonsHoldOneFocusAndSendDragActions()
	{
		Receiver receiver = Make<Receiver>("Receiver");
		RadioButton first = Make<RadioButton>("First", 0f);
		RadioButton second = Make<RadioButton>("Second", 200f);
		// Both buttons share one group list, and focusing one takes the focus away from the other.
		first.Group = second.Group = new List<RadioButton> { first, second };
		MakeInputDevices();
		Host.Step();

		Click(0f);
		Assert.True(first.IsFocus);
		Click(200f);
		Assert.True(second.IsFocus);
		Assert.False(first.IsFocus);

		// Dragging from First to Second fires First's drag-out and then Second's drag-in; the last
		// parameter names First as owner and Second as target and carries First's parameter1.
		first.Option = TouchableOption.DragOut;
		first.DragOutTarget = receiver;
		first.DragOutAction = "Out";
		first.Parameter.parameter1 = "item";
		second.Option = TouchableOption.DragIn;
		second.DragInTarget = receiver;
		second.DragInAction = "In";
		Press(0f, true);
		Press(200f, false);
		Assert.Equal(new[] { "Out", "In" }, receiver.m_calls);
		Assert.True(first == receiver.m_last.owner && second == receiver.m_last.to);
		Assert.Equal("item", receiver.m_last.parameter1);

		// Dropped on nothing: only the drag out.
		Press(0f, true);
		// Released at x 500, over no control: only Out fires, and its parameter has no target.
		Press(500f, false);
		Assert.Equal(3, receiver.m_calls.Count);
		Assert.Null(receiver.m_last.to);
	}

	[Fact]
	public void DisablersFollowGenuineAndTheProductPlatform()
	{
		// With the default product platform the genuine and global objects are turned off, the
		// domestic one stays on and the grade renderer stays enabled.
		Main main = StartGame();
		GenuineDisabler genuine = Make<GenuineDisabler>("Genuine");
		DomesticDisabler domestic = Make<DomesticDisabler>("Domestic");
		GlobalDisabler global = Make<GlobalDisabler>("Global");
		GameGrade grade = Make<GameGrade>("Grade");
		grade.gameObject.AddComponent<MeshRenderer>();
		Host.Step();
		Assert.False(genuine.gameObject.active);
		Assert.True(domestic.gameObject.active);
		Assert.False(global.gameObject.active);
		Assert.True(grade.renderer.enabled);

		// After switching the product to Global, newly made objects are checked: domestic turns
		// off, global stays on and the grade renderer is disabled.
		main.GetComponent<InAppPurchase>().ProductID.platform = Platform.Global;
		domestic = Make<DomesticDisabler>("Domestic");
		global = Make<GlobalDisabler>("Global");
		grade = Make<GameGrade>("Grade");
		grade.gameObject.AddComponent<MeshRenderer>();
		Host.Step();
		Assert.False(domestic.gameObject.active);
		Assert.True(global.gameObject.active);
		Assert.False(grade.renderer.enabled);
	}
}
