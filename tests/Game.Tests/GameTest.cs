using System;
using System.IO;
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

	public virtual void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(m_folder)) Directory.Delete(m_folder, true);
	}
}
