/*
 * Drives game components through Host frames. Each test builds its objects by hand or from
 * Resources, calls the component's methods, then advances with Host.Step or Host.Run and checks
 * transforms, animation states, received messages or Host.Log. KnightEffect sets the Sound
 * preference and gives an effect four prebuilt elements by reflection. KnightModel loads the
 * tables and clones the knight's model under a new owner. MakeInput registers three states on a
 * VirtualInput. GameTest resets Host before and after each test, and test parallelization is off
 * for the assembly.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Effects, animation control, virtual input and asset bundle loading, run by the engine stand-in.
/// </summary>
public class EngineTests : GameTest
{
	/// <summary>Receives the messages a VirtualInput sends.</summary>
	public class InputReceiver : MonoBehaviour
	{
		/// <summary>
		/// Messages in arrival order as "name btnState" strings, with the value added only for
		/// Horizontal; the tests compare the whole list.
		/// </summary>
		public List<string> m_received = new List<string>();

		/// <summary>
		/// These are private and have no caller here, so they are reached by name; renaming one
		/// breaks the VirtualInput tests that expect its string.
		/// </summary>
		void Horizontal(VirtualInputState state) { m_received.Add("Horizontal " + state.btnState + " " + state.value); }
		void Attack(VirtualInputState state) { m_received.Add("Attack " + state.btnState); }
		void Avoid(VirtualInputState state) { m_received.Add("Avoid " + state.btnState); }
	}

	/// <summary>
	/// A detached element with the element component and a MeshRenderer; the trail test reads
	/// renderer.enabled, so the renderer has to be present.
	/// </summary>
	static GameObject Element<T>(string name) where T : EffectElement
	{
		GameObject element = new GameObject(name);
		element.AddComponent<T>();
		element.AddComponent<MeshRenderer>();
		return element;
	}

	/// <summary>
	/// sound goes into the Sound preference before the effect exists: the callers pass 1 for on and
	/// 0 for off. Elements are named Knight_&lt;kind&gt;_&lt;index&gt;, and Play and Stop take only
	/// the index, so PlayParticle("01") is expected to find Knight_particle_01.
	/// </summary>
	Effect KnightEffect(int sound)
	{
		PlayerPrefs.SetInt("Sound", sound);
		Effect effect = new GameObject("Knight").AddComponent<Effect>();
		// Set by reflection as the inspector would. The elements start outside the effect, and the
		// first test counts four children only after it has played all four.
		Set(effect, "m_ownedEffects", new List<GameObject> {
			Element<ElementObject>("Knight_particle_01"), Element<ElementObject>("Knight_object_01"),
			Element<ElementObject>("Knight_sound_01"), Element<ElementNormalTrail>("Knight_trail_01") });
		return effect;
	}

	[Fact]
	public void EffectPlaysItsNamedElementsAndStopsThem()
	{
		Effect effect = KnightEffect(1);
		effect.PlayParticle("01");
		effect.PlayObjectEffect("01");
		effect.PlaySound("01");
		effect.PlayTrail("01");
		// No element has index 02, so this call adds nothing and the child count below stays 4.
		effect.PlayParticle("02");

		Transform knight = effect.transform;
		Assert.Equal(4, knight.childCount);
		Assert.NotNull(knight.Find("Knight_sound_01"));
		Assert.True(knight.Find("Knight_trail_01").renderer.enabled);

		// Stops take effect on the next frame. The particle is still a child until Host.Step and
		// gone after it, while the object effect, which was not stopped, remains.
		effect.StopParticle("01");
		effect.StopTrail("01");
		Assert.NotNull(knight.Find("Knight_particle_01"));
		Host.Step();
		Assert.Null(knight.Find("Knight_particle_01"));
		Assert.Null(knight.Find("Knight_trail_01"));
		Assert.NotNull(knight.Find("Knight_object_01"));

		// Played and stopped again: the second stop reaches the new element.
		effect.PlayParticle("01");
		effect.StopParticle("01");
		Host.Step();
		Assert.Null(knight.Find("Knight_particle_01"));
	}

	[Fact]
	public void EffectPlaysNoSoundWhileSoundIsOff()
	{
		Effect effect = KnightEffect(0);
		effect.PlaySound("01");
		effect.PlayObjectEffect("01");

		Assert.Null(effect.transform.Find("Knight_sound_01"));
		Assert.NotNull(effect.transform.Find("Knight_object_01"));
	}

	[Fact]
	public void EffectRequestDestroyGoesOnceEveryElementIsDisabled()
	{
		Effect effect = KnightEffect(1);
		GameObject knight = effect.gameObject;
		// An element stopped before is no longer waited for.
		effect.PlayParticle("01");
		effect.StopParticle("01");
		Host.Step();
		// Only the object and trail are active when RequestDestroy is called, so those two are
		// what it waits for.
		effect.PlayObjectEffect("01");
		effect.PlayTrail("01");

		effect.RequestDestroy();
		// After RequestDestroy a Play call is ignored, and the particle is not added back.
		effect.PlayParticle("01");
		Assert.Null(knight.transform.Find("Knight_particle_01"));

		// After the first frame the elements are gone but the effect object still exists. After
		// the second frame the object itself is destroyed, which UnityEngine.Object's == operator
		// reports as null.
		Host.Step();
		Assert.True(knight);
		Assert.Equal(0, knight.transform.childCount);
		Host.Step();
		Assert.True(knight == null);
	}

	/// <summary>
	/// Clones only the Model child of the Character/Knight prefab, puts it under a new Owner
	/// transform and sets m_owner by hand. The tables are loaded first, and the final Host.Step
	/// lets the clone run one frame before any Play.
	/// </summary>
	AnimationController KnightModel(out Transform owner)
	{
		DataTable.LoadTable();
		owner = new GameObject("Owner").transform;
		GameObject knight = (GameObject)Resources.Load("Character/Knight");
		GameObject model = (GameObject)Object.Instantiate(knight.transform.Find("Model").gameObject);
		model.transform.parent = owner;
		AnimationController controller = model.GetComponent<AnimationController>();
		controller.m_owner = owner;
		Host.Step();
		return controller;
	}

	[Fact]
	public void AnimationControllerCrossfadesFirstThenRewindsTheSameClipMovingTheOwner()
	{
		Transform owner;
		AnimationController controller = KnightModel(out owner);
		Animation animation = controller.animation;

		controller.Play("run", Direction.Right);
		Host.Step();
		// One frame into the first Play, run is still crossfading in, so its weight lies strictly
		// between the bounds rather than at 1.
		Assert.True(animation.IsPlaying("run"));
		Assert.InRange(animation["run"].weight, 0.1f, 0.9f);
		Host.Run(0.2f);

		// The model has drifted 30 along x. Replaying the same clip in the same direction rewinds
		// it to time 0, moves that offset onto the owner and zeroes the model's local position.
		controller.transform.localPosition = new Vector3(30, 0, 0);
		controller.Play("run", Direction.Right);
		Assert.Equal(0f, animation["run"].time);
		Assert.Equal(30f, owner.position.x);
		Assert.Equal(Vector3.zero, controller.transform.localPosition);
	}

	[Fact]
	public void AnimationControllerRestartsOnAnotherClipOrDirection()
	{
		Transform owner;
		AnimationController controller = KnightModel(out owner);
		Animation animation = controller.animation;
		controller.Play("idle", Direction.Right);
		Host.Run(0.3f);

		controller.transform.localPosition = new Vector3(0, 0, 10);
		// A different clip starts at full weight at once, with no crossfade, and the model's z
		// offset of 10 moves onto the owner as in the rewind case.
		controller.Play("run", Direction.Right);
		Assert.False(animation.IsPlaying("idle"));
		Assert.Equal(1f, animation["run"].weight);
		Assert.Equal(10f, owner.position.z);

		Host.Run(0.3f);
		// A change of direction also restarts: run stops and attack1 plays.
		controller.Play("attack1", Direction.Left);
		Assert.False(animation.IsPlaying("run"));
		Assert.True(animation.IsPlaying("attack1"));
	}

	[Fact]
	public void AnimationControllerPausesForItsTimeThenResumes()
	{
		Transform owner;
		AnimationController controller = KnightModel(out owner);
		AnimationState run = controller.animation["run"];
		controller.Play("run", Direction.Right);

		// While paused the clip does not advance. After 0.4 of a 0.5 pause its time is still near
		// 0, and after 0.2 more (0.6 in all) its speed is back to 1.
		controller.Pause(0.5f);
		Host.Run(0.4f);
		Assert.True(run.time < 0.001f);
		Host.Run(0.2f);
		Assert.Equal(1f, run.speed);

		controller.Pause(10f);
		// A Play call during a 10-second pause leaves speed at 1, so playing again ends the pause.
		controller.Play("run", Direction.Right, 0.1f);
		Assert.Equal(1f, run.speed);
	}

	[Fact]
	public void CustomAnimationBlendsItsClipsAtStart()
	{
		Transform owner;
		AnimationController controller = KnightModel(out owner);
		CustomAnimation custom = controller.gameObject.AddComponent<CustomAnimation>();
		// The list is set before any frame runs, so it is in place when the component first runs;
		// both clips then play together.
		custom.animations = new List<string> { "idle", "run" };

		Host.Step();
		Assert.True(controller.animation.IsPlaying("idle"));
		Assert.True(controller.animation.IsPlaying("run"));
	}

	[Fact]
	public void TimeScaleAnimationWritesTimeScaleOnlyWhenItsFieldChanges()
	{
		TimeScaleAnimation timeScale = new GameObject("Clock").AddComponent<TimeScaleAnimation>();
		// An outside write to Time.timeScale survives a frame while m_timeScale is unchanged. Once
		// the field changes, the next frame writes it, and a later outside write of 1 is again
		// left alone.
		Time.timeScale = 0.5f;
		Host.Step();
		Assert.Equal(0.5f, Time.timeScale);

		Set(timeScale, "m_timeScale", 0.2f);
		Host.Step();
		Assert.Equal(0.2f, Time.timeScale);
		Time.timeScale = 1f;
		Host.Step();
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// Horizontal has a target, Attack has a target and is volatile, and Avoid has none. The
	/// Host.Step lets VirtualInput run a frame before the tests set any state.
	/// </summary>
	VirtualInput MakeInput(out InputReceiver receiver)
	{
		receiver = new GameObject("Player").AddComponent<InputReceiver>();
		VirtualInput input = new GameObject("PlayerInput1").AddComponent<VirtualInput>();
		input.m_inputStateList.Add(new VirtualInputState { type = InputStateType.Horizontal, target = receiver });
		input.m_inputStateList.Add(new VirtualInputState { type = InputStateType.Attack, target = receiver, isVolatile = true });
		input.m_inputStateList.Add(new VirtualInputState { type = InputStateType.Avoid });
		Host.Step();
		return input;
	}

	[Fact]
	public void VirtualInputSendsAChangedStateOnceToItsTarget()
	{
		InputReceiver receiver;
		VirtualInput input = MakeInput(out receiver);

		input.SetInputState(InputStateType.Horizontal, ButtonState.Pressed, 1);
		Host.Step();
		// Two frames but one message: a state that has not changed is not sent again.
		Host.Step();
		Assert.Equal(new[] { "Horizontal Pressed 1" }, receiver.m_received);

		input.SetInputState(InputStateType.Attack, ButtonState.Down, 0);
		// Attack is volatile, so it reads None after the frame that sent it. Setting Down again
		// therefore counts as a change and is sent a second time.
		Host.Step();
		Assert.Equal(ButtonState.None, input.GetBtnState(InputStateType.Attack));
		input.SetInputState(InputStateType.Attack, ButtonState.Down, 0);
		Host.Step();
		Assert.Equal(new[] { "Horizontal Pressed 1", "Attack Down", "Attack Down" }, receiver.m_received);
	}

	[Fact]
	public void VirtualInputKeepsAStateWithoutTargetAndDropsUnknownTypes()
	{
		InputReceiver receiver;
		VirtualInput input = MakeInput(out receiver);

		// Avoid has no target, so its Down is held instead of sent. UseSkill was never registered
		// and only produces the log line.
		input.SetInputState(InputStateType.Avoid, ButtonState.Down, 0);
		input.SetInputState(InputStateType.UseSkill, ButtonState.Down, 0);
		Host.Step();
		Assert.Empty(receiver.m_received);
		Assert.Contains("Coundn't find inputState named : UseSkill", Host.Log);

		// Once Avoid gets a target, the held Down is delivered on the next frame.
		input.SetTarget(InputStateType.Avoid, receiver);
		Host.Step();
		Assert.Equal(new[] { "Avoid Down" }, receiver.m_received);
	}

	[Fact]
	public void VirtualInputControllerSetsStatesFromArrowsAndKeyboard()
	{
		InputReceiver receiver;
		VirtualInput input = MakeInput(out receiver);
		VirtualInputController controller = input.gameObject.AddComponent<VirtualInputController>();
		controller.m_controlledVirtualInput = input;

		// The arrows combine. With both pressed, releasing left leaves value 1 from the right
		// arrow; releasing right as well gives Up and 0.
		controller.LeftArrowPressed();
		controller.RightArrowPressed();
		controller.LeftArrowUp();
		Assert.Equal(1f, input.GetInputValue(InputStateType.Horizontal));
		controller.RightArrowUp();
		Assert.Equal(ButtonState.Up, input.GetBtnState(InputStateType.Horizontal));
		Assert.Equal(0f, input.GetInputValue(InputStateType.Horizontal));

		Host.SetAxis("Horizontal", -0.5f);
		controller.Horizontal();
		Assert.Equal(-0.5f, input.GetInputValue(InputStateType.Horizontal));
		// A reading of 0.05 counts as released: the state becomes Up and the value 0.
		Host.SetAxis("Horizontal", 0.05f);
		controller.Horizontal();
		Assert.Equal(ButtonState.Up, input.GetBtnState(InputStateType.Horizontal));
		Assert.Equal(0f, input.GetInputValue(InputStateType.Horizontal));
	}

	[Fact]
	public void InputTestLogsFire1FromTheLeftMouseButton()
	{
		Make<InputTest>("InputTest");
		// Pressed for one frame, then released for one, so both the down line and the up line
		// reach Host.Log.
		Host.SetMouse(Vector3.zero, true);
		Host.Step();
		Host.SetMouse(Vector3.zero, false);
		Host.Step();
		Assert.Contains("Button True ButtonDown True ButtonUp False", Host.Log);
		Assert.Contains("Button False ButtonDown False ButtonUp True", Host.Log);
	}

	[Fact]
	public void AssetBundleLoadsRunFiveAtATimeAndReachTheirCallbacks()
	{
		List<string> loaded = new List<string>();
		List<string> keys = new List<string>();
		for (int i = 0; i < 7; i++)
		{
			string key = m_folder + "/bundle" + i + ".txt";
			File.WriteAllText(key, "asset " + i);
			keys.Add(key);
			// Each callback records "key=text", reading the text from the loaded asset bundle's
			// main asset.
			AssetBundleLoaderManager.ReserveToLoadResource(key, (k, www) => loaded.Add(k + "=" + ((TextAsset)www.assetBundle.mainAsset).text));
		}
		// An eighth request for a file that does not exist. It adds nothing to loaded and leaves
		// only the log line checked below.
		AssetBundleLoaderManager.ReserveToLoadResource("file://" + m_folder + "/missing.txt", (k, www) => loaded.Add(k));

		// The first Update starts at most five loads and none completes yet. The second finishes
		// those five, and the third finishes the last two, after which nothing is loading.
		AssetBundleLoaderManager.Update();
		Assert.Empty(loaded);
		Assert.True(AssetBundleLoaderManager.IsExistLoadingResource);
		AssetBundleLoaderManager.Update();
		Assert.Equal(5, loaded.Count);
		AssetBundleLoaderManager.Update();
		Assert.Equal(7, loaded.Count);
		Assert.Contains(keys[6] + "=asset 6", loaded);
		Assert.False(AssetBundleLoaderManager.IsExistLoadingResource);
		Assert.Contains("Resource Key isn't exist", Host.Log);

		// A loader that never started is collected without failing.
		Reserve();
		// Forces the loader left unreferenced by Reserve to be collected, and any finalizer to
		// run, inside this test.
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
	}

	/// <summary>
	/// NoInlining keeps the loader's only reference in Reserve's frame, so it is unreachable once
	/// Reserve returns.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	static void Reserve()
	{
		new AssetBundleLoader("never started", null);
	}
}
