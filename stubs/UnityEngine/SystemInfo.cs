// Stand-in for UnityEngine.SystemInfo (Unity engine, not available here): facts about the machine this runs on; the unique identifier
// is made once and kept in the data folder.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		static string s_Id, s_IdDir;

		public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string graphicsDeviceName { get { return "None"; } }

		public static string deviceUniqueIdentifier
		{
			get
			{
				string dir = EngineHost.DataPath;
				if (s_Id != null && s_IdDir == dir) return s_Id;
				s_Id = null; s_IdDir = dir;
				string file = Path.Combine(dir, "device_id");
				if (File.Exists(file)) s_Id = File.ReadAllText(file).Trim();
				if (string.IsNullOrEmpty(s_Id))
				{
					s_Id = Guid.NewGuid().ToString("N");
					Directory.CreateDirectory(dir);
					File.WriteAllText(file, s_Id);
				}
				return s_Id;
			}
		}
	}
}
