// Stand-in for the game's servers: runs the game server and the pay server on loopback.
// Usage: GameServer <game port> <pay port> [primary event index]
using System;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		StandInServer server = new StandInServer(int.Parse(args[0]), int.Parse(args[1]));
		if (2 < args.Length)
			server.EventIndex = int.Parse(args[2]);
		server.Start();
		Console.WriteLine("Game server on 127.0.0.1:{0}, pay server on 127.0.0.1:{1}", args[0], args[1]);
		Thread.Sleep(Timeout.Infinite);
	}
}
