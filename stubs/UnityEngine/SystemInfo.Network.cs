// Stand-in for Unity's SystemInfo (Unity engine, not rebuilt): the device facts that the network code sends, answered for this machine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum DeviceType
	{
		Unknown = 0,
		Handheld = 1,
		Console = 2,
		Desktop = 3,
	}

	public static partial class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		/// <summary>Stable for this machine: a hash of its name, as Unity's id is stable for a device.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (SHA1 sha1 = SHA1.Create())
				{
					return BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant();
				}
			}
		}
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}
}
