// Stand-in for the Version.Plugin package (not served): the app's assembly version.
using System;
using System.Linq;
using System.Reflection;

namespace Version.Plugin
{
	public interface IVersion
	{
		string Version { get; }
	}

	public static class CrossVersion
	{
		public static IVersion Current { get; } = new AssemblyVersion();
	}

	/// <summary>The version of the loaded DaltaNor assembly, else of the entry assembly.</summary>
	public class AssemblyVersion : IVersion
	{
		public string Version
		{
			get
			{
				Assembly app = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "DaltaNor") ?? Assembly.GetEntryAssembly();
				return app.GetName().Version.ToString();
			}
		}
	}
}
