// Stand-in for the service's start. Arguments: table path, ControlSourceID.
namespace Evmeria.Orpheus.IM1.SystemMonitor
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Control.Controller.ConfigurationPath = args[0];
			new Ping.Control.Controller("Ping", int.Parse(args[1])).StartController();
		}
	}
}
