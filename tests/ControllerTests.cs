/*
 * Each test writes rows for control source 7 to a temporary table, points the static
 * ConfigurationPath at it, runs the Ping controller with console output captured, and checks the
 * logged text. The path and Console.Out are process-wide, so Run restores the console and deletes
 * the table even if the controller throws.
 */
using System;
using System.IO;
using Xunit;

namespace Evmeria.Orpheus.IM1.Ping.Control.Tests
{
	public class ControllerTests
	{
		// Starts controller 7 on a table of these rows, as the service does, and returns what it logged.
		private static string Run(params string[] rows)
		{
			string table = Path.GetTempFileName();
			File.WriteAllLines(table, rows);
			SystemMonitor.Control.Controller.ConfigurationPath = table;
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try
			{
				new Controller("Ping", 7).StartController();
			}
			finally
			{
				Console.SetOut(console);
				File.Delete(table);
			}
			return output.ToString();
		}

		[Fact]
		public void LogsConfigDriveAndDirectoryMetrics()
		{
			// The files hold 3 and 4 bytes, one nested, so the expected Size 7 includes subfolders
			// while the expected count of 1 covers the top level only.
			DirectoryInfo dir = Directory.CreateTempSubdirectory();
			File.WriteAllText(Path.Combine(dir.FullName, "a"), "abc");
			File.WriteAllText(Path.Combine(dir.CreateSubdirectory("sub").FullName, "b"), "defg");

			// The tests expect RunInHour -1 to let the checks run at any hour.
			string log = Run("7,RunInHour,-1", "7,Drive,/", "7,AcceptableFreeSpacePercentage,0", "7,Directory," + dir.FullName);

			Assert.Contains(string.Format("Config Details: Directory: {0}, FreeSpaceThreshold: 0%, RunInHour: -1, TargetDrive: /", dir.FullName), log);
			Assert.Matches(@"Information Ping: \*\* There is [\d.]+% free on the TARGET / drive\.", log);
			Assert.Contains(string.Format("Directory: {0}, Size: 7, LastAccessTime: ", dir.Name), log);
			Assert.Contains(string.Format("Directory: {0} has 1 files.", dir.Name), log);
		}

		[Fact]
		public void LogsFreeSpaceAtOrBelowThresholdAsError()
		{
			// A 100% threshold is expected to turn the drive line into an Error.
			Assert.Contains("Error Ping: ** There is ", Run("7,RunInHour,-1", "7,Drive,/", "7,AcceptableFreeSpacePercentage,100"));
		}

		[Fact]
		public void ReportsDriveAndDirectoryNotSetForThisControlSource()
		{
			// GetConfiguration skips rows whose ID is not 7, so Drive and Directory stay unset.
			string log = Run("7,RunInHour,-1", "8,Drive,/", "8,Directory,/");

			Assert.Contains("Error Ping: Target Drive is null", log);
			Assert.Contains("Warning Ping: DIRECTORY configuration was not set in the database.", log);
		}

		[Fact]
		public void RunsMetricsOnlyInRunInHour()
		{
			Assert.Contains("Target Drive is null", Run("7,RunInHour," + DateTime.Now.ToString("HH")));
			// An hour of 23 wraps to 00; the expected single line means the checks were skipped.
			string log = Run("7,RunInHour," + ((DateTime.Now.Hour + 1) % 24).ToString("00"));
			Assert.Single(log.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
		}
	}
}
