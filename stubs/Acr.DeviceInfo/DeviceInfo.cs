// Stand-in for the Acr.DeviceInfo package (not served): this machine's model and manufacturer.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Acr.DeviceInfo
{
	public interface IHardwareInfo
	{
		string Model { get; }
		string Manufacturer { get; }
	}

	public static class DeviceInfo
	{
		public static IHardwareInfo Hardware { get; } = new LocalHardwareInfo();
	}

	/// <summary>Reads the firmware's product and vendor names where Linux shows them, otherwise the machine name and OS.</summary>
	public class LocalHardwareInfo : IHardwareInfo
	{
		public string Model => Dmi("product_name") ?? Environment.MachineName;
		public string Manufacturer => Dmi("sys_vendor") ?? RuntimeInformation.OSDescription;

		static string Dmi(string name)
		{
			string path = "/sys/class/dmi/id/" + name;
			return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
		}
	}
}
