// Stand-in for the Acr.Settings package (not served): key/value settings kept in a JSON file under DALTANOR_HOME.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Acr.Settings
{
	public interface ISettings
	{
		bool Contains(string key);
		T Get<T>(string key, T defaultValue = default);
		void Set<T>(string key, T value);
		bool Remove(string key);
	}

	public static class Settings
	{
		static ISettings _current;

		/// <summary>Created at first use from DALTANOR_HOME; set it to null to make the next use read the folder again.</summary>
		public static ISettings Current
		{
			get => _current ??= new JsonFileSettings(Path.Combine(HomeFolder(), "settings.json"));
			set => _current = value;
		}

		static string HomeFolder()
		{
			string home = Environment.GetEnvironmentVariable("DALTANOR_HOME");
			return string.IsNullOrEmpty(home) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "DaltaNor") : home;
		}
	}

	/// <summary>Each change rewrites the whole file; setting null removes the key; a value read as another type than it was written is converted.</summary>
	public class JsonFileSettings : ISettings
	{
		readonly string _path;
		readonly JObject _values;

		public JsonFileSettings(string path)
		{
			_path = path;
			_values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
		}

		public bool Contains(string key)
		{
			lock (_values)
				return _values.ContainsKey(key);
		}

		public T Get<T>(string key, T defaultValue = default)
		{
			lock (_values)
				return _values.TryGetValue(key, out JToken value) ? value.ToObject<T>() : defaultValue;
		}

		public void Set<T>(string key, T value)
		{
			if (value == null)
			{
				Remove(key);
				return;
			}
			lock (_values)
			{
				_values[key] = JToken.FromObject(value);
				Save();
			}
		}

		public bool Remove(string key)
		{
			lock (_values)
			{
				if (!_values.Remove(key))
					return false;
				Save();
				return true;
			}
		}

		void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(_path));
			File.WriteAllText(_path, _values.ToString(Formatting.Indented));
		}
	}
}
