// Stand-in game server: `dotnet run --project stubs/GameServer [port] [--maintenance]`.
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = Server.PortFromSetting();
			bool maintenance = false;
			foreach (string a in args) {
				if (a == "--maintenance") maintenance = true;
				else port = int.Parse(a);
			}
			Server server = new Server(port);
			server.Maintenance |= maintenance;
			server.Start();
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
