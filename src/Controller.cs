/*
 * Checks free space on a configured drive and the size and file count of a configured directory,
 * and writes them to the log. StartController reads configuration, logs it, and runs both checks
 * only when the current hour matches the configured RunInHour or RunInHour is "-1".
 */
using System;
using System.IO;
using Evmeria.Orpheus.Service.Logging;

namespace Evmeria.Orpheus.IM1.Ping.Control
{
	public class Controller : SystemMonitor.Control.Controller
	{
		public Controller(string name, int controlSourceID) : base(name, controlSourceID) 
		{
			conf = new SystemMonitor.Control.Configuration();
		}
	

		public override void StartController()
		{   	
			base.GetConfiguration(); 

			LogWriter.Log(string.Format("Ping Config Details: Directory: {0}, FreeSpaceThreshold: {1}%, RunInHour: {2}, TargetDrive: {3}", conf.Directory, conf.AcceptableFreeSpacePercentage, conf.RunInHour, conf.Drive), Name, EventLogEntryType.Information);
									
			// Hour is 0–23, so 7 becomes "7" and is padded to "07" below to match a two-digit
			// RunInHour string.
			string currentHour = DateTime.Now.Hour.ToString();

			//need sure the hour is a two digit value
			if (currentHour.Length == 1) {
			 currentHour = string.Format("0{0}", currentHour);
			}

			// "-1" makes the checks run on every call, whatever the hour.
			if ((currentHour == conf.RunInHour) || (conf.RunInHour == "-1")) {
				LogDriveMetrics();
				LogDirectoryMetrics();
			}
	
		}

		internal void LogDriveMetrics()
		{
			if (conf.Drive != null)
			{
				DriveInfo di = new DriveInfo(conf.Drive);
				long freeSpace =  di.AvailableFreeSpace;
				long totalSpace = di.TotalSize;

				// Example: 25 GB free of 100 GB gives 25.0.
				double percentageFreeSpace = (double)freeSpace / totalSpace * 100;

				// The threshold must parse as a whole number. A value exactly equal to it falls to
				// the Error branch.
				if (percentageFreeSpace > long.Parse(conf.AcceptableFreeSpacePercentage))
				{
					LogWriter.Log(string.Format("** There is {0}% free on the TARGET {1} drive.", Math.Round(percentageFreeSpace, 2), di.Name), Name, EventLogEntryType.Information);
				}
				else 
				{
					LogWriter.Log(string.Format("** There is {0}% free on the TARGET {1} drive.", Math.Round(percentageFreeSpace, 2), di.Name), Name, EventLogEntryType.Error);
				}
			}
			else 
			{
				LogWriter.Log("Target Drive is null", Name, EventLogEntryType.Error);
			}
						
		}

		internal void LogDirectoryMetrics()
		{
			if (conf.Directory != null)
			{
				DirectoryInfo dirInfo = new DirectoryInfo(conf.Directory);
				
				LogWriter.Log(string.Format("Directory: {0}, Size: {1}, LastAccessTime: {2}, LastWriteTime: {3}", dirInfo.Name, GetDirSize(dirInfo), dirInfo.LastAccessTime, dirInfo.LastWriteTime),Name, EventLogEntryType.Information);

				// GetFiles lists only the top-level files, so the count excludes subdirectories.
				FileInfo[] files = dirInfo.GetFiles();
			
				LogWriter.Log(string.Format("Directory: {0} has {1} files.", dirInfo.Name, files.Length), Name, EventLogEntryType.Information);
			}
			else 
			{
				LogWriter.Log("DIRECTORY configuration was not set in the database.", Name, EventLogEntryType.Warning);
			}
		}
	}
}
