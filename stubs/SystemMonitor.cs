// Stand-in for the monitoring service's controller base class and its configuration database,
// a text table of rows ControlSourceID,Name,Value.
using System.IO;
using System.Linq;

namespace Evmeria.Orpheus.IM1.SystemMonitor.Control
{
	public class Configuration
	{
		public string Directory { get; set; }
		public string Drive { get; set; }
		public string RunInHour { get; set; }
		public string AcceptableFreeSpacePercentage { get; set; }
	}

	public abstract class Controller
	{
		public static string ConfigurationPath;

		protected Configuration conf;
		private readonly int controlSourceID;

		public string Name { get; }

		protected Controller(string name, int controlSourceID)
		{
			Name = name;
			this.controlSourceID = controlSourceID;
		}

		public abstract void StartController();

		protected void GetConfiguration()
		{
			foreach (string line in File.ReadAllLines(ConfigurationPath))
			{
				string[] row = line.Split(',', 3);
				if (row.Length == 3 && row[0] == controlSourceID.ToString())
				{
					typeof(Configuration).GetProperty(row[1]).SetValue(conf, row[2]);
				}
			}
		}

		protected long GetDirSize(DirectoryInfo dirInfo)
		{
			return dirInfo.GetFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
		}
	}
}
