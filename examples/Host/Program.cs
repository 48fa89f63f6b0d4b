// The engine's part for the game's first scene: data folders inside the folder it runs in, the GameApplication
// from Resources, the nation code the device layer passes, then frames for the given seconds (default 5).
// The game's log is printed as it happens.
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5;
		string folder = Directory.GetCurrentDirectory().Replace('\\', '/');
		Host.DataPath = folder + "/App/Data";
		Host.PersistentDataPath = folder + "/App/Persistent/";
		Directory.CreateDirectory(Host.DataPath);
		Host.Reset();
		Host.Platform = RuntimePlatform.WindowsPlayer;

		GameObject application = (GameObject)Object.Instantiate(Resources.Load("GameApplication/GameApplication"));
		application.name = "GameApplication";
		application.SendMessage("SetNationCode", "KR");
		Host.Run(seconds);
	}
}
