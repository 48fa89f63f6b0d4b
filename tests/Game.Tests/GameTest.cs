using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test class: a fresh engine with its data folders in a new temporary folder, removed after
/// the test.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected string m_folder;

	protected GameTest()
	{
		m_folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")).Replace('\\', '/');
		Host.DataPath = m_folder + "/App/Data";
		Host.PersistentDataPath = m_folder + "/App/Persistent/";
		Directory.CreateDirectory(Host.DataPath);
		Directory.CreateDirectory(Host.PersistentDataPath);
		Host.Reset();
	}

	/// <summary>Starts the game as its first scene does: the GameApplication (which loads the tables) and one frame.</summary>
	protected Main StartGame()
	{
		GameObject application = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("GameApplication/GameApplication"));
		application.name = "GameApplication";
		Host.Step();
		return application.GetComponent<Main>();
	}

	/// <summary>Sets a serialized field, declared on the type or a base type, as the inspector would.</summary>
	protected static void Set(object target, string field, object value)
	{
		for (Type type = target.GetType(); ; type = type.BaseType)
		{
			FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (null != info) { info.SetValue(target, value); return; }
		}
	}

	/// <summary>A new object at (x, 0, z) with the component; a touchable control gets the blank button image.</summary>
	protected static T Make<T>(string name, float x = 0f, float z = 0f) where T : Component
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = new Vector3(x, 0f, z);
		T component = gameObject.AddComponent<T>();
		if (component is TouchableUI) ((TouchableUI)(object)component).m_imageName = "ButtonImage";
		return component;
	}

	/// <summary>The UI camera with the mouse and touch devices, as the scenes place them.</summary>
	protected static MouseDevice MakeInputDevices()
	{
		MouseDevice mouse = Make<MouseDevice>("UICamera");
		mouse.m_camera = mouse.gameObject.AddComponent<Camera>();
		mouse.gameObject.AddComponent<TouchDevice>().m_camera = mouse.m_camera;
		return mouse;
	}

	/// <summary>A finger at (x, y) in that phase for one frame.</summary>
	protected static void TouchAt(int fingerId, float x, float y, TouchPhase phase)
	{
		Host.SetTouches(new Touch { fingerId = fingerId, position = new Vector2(x, y), phase = phase });
		Host.Step();
	}

	protected static void Tap(float x, float y)
	{
		TouchAt(1, x, y, TouchPhase.Began);
		TouchAt(1, x, y, TouchPhase.Ended);
	}

	/// <summary>The save as its file holds it.</summary>
	protected static SaveProperty Saved()
	{
		SaveProperty saved = new SaveProperty(true);
		SaveProperty.LoadGameData(SaveProperty.GetSaveFileName(), ref saved);
		return saved;
	}

	/// <summary>Opens the lobby screen with its text boxes, buttons and HP gauge set as its scene would; they go in controls by field name.</summary>
	protected static GameLobby OpenLobby(Dictionary<string, Component> controls = null)
	{
		GameLobby lobby = Make<GameLobby>("GameLobby");
		foreach (FieldInfo field in typeof(GameLobby).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
		{
			if (field.FieldType != typeof(TextBox) && field.FieldType != typeof(Button) && field.FieldType != typeof(Gauge))
				continue;
			Component control = new GameObject(field.Name).AddComponent(field.FieldType);
			if (control is Button) ((Button)control).m_imageName = "ButtonImage";
			if (control is Gauge) ((Gauge)control).m_bar = control.gameObject;
			field.SetValue(lobby, control);
			if (null != controls) controls[field.Name] = control;
		}
		return lobby;
	}

	public virtual void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(m_folder)) Directory.Delete(m_folder, true);
	}
}
