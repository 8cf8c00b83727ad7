// Stand-in for the service's event log: writes each entry as one line to standard output.
using System;

namespace Evmeria.Orpheus.Service.Logging
{
	public enum EventLogEntryType
	{
		Error,
		Warning,
		Information
	}

	public static class LogWriter
	{
		public static void Log(string message, string source, EventLogEntryType type)
		{
			Console.WriteLine(string.Format("{0} {1}: {2}", type, source, message));
		}
	}
}
