// Stand-in for the Acr.IO package (not served): files and folders over System.IO; AppData and Public are the DALTANOR_HOME folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Acr.IO
{
	public interface IFileSystem
	{
		IDirectory AppData { get; }
		IDirectory Public { get; }
		IDirectory GetDirectory(string path);
		IFile GetFile(string path);
	}

	public interface IDirectory
	{
		string Name { get; }
		string FullName { get; }
		bool Exists { get; }
		IDirectory Parent { get; }
		IEnumerable<IDirectory> Directories { get; }
		IEnumerable<IFile> Files { get; }
		void Create();
		bool FileExists(string fileName);
		IFile CreateFile(string fileName);
	}

	public interface IFile
	{
		string Name { get; }
		string FullName { get; }
		bool Exists { get; }
		long Length { get; }
		IDirectory Directory { get; }
		Stream Create();
		Stream OpenRead();
		Stream OpenWrite();
		IFile CopyTo(string path);
		void Delete();
	}

	public static class FileSystem
	{
		public static IFileSystem Current { get; set; } = new LocalFileSystem();
	}

	public static class Extensions
	{
		public static IFile GetFile(this IDirectory directory, string fileName) => directory.CreateFile(fileName);

		public static void DeleteIfExists(this IFile file)
		{
			if (file.Exists)
				file.Delete();
		}
	}

	/// <summary>Names given to a directory are combined with Path.Combine, so an absolute name stands for itself.</summary>
	public class LocalFileSystem : IFileSystem
	{
		/// <summary>
		/// Each read builds a new directory object and creates the folder if missing, and AppData
		/// and Public are always the same folder here, whereas on a phone the package gives them
		/// separate platform folders.
		/// </summary>
		public IDirectory AppData => Home();
		public IDirectory Public => Home();
		public IDirectory GetDirectory(string path) => new LocalDirectory(new DirectoryInfo(path));
		public IFile GetFile(string path) => new LocalFile(new FileInfo(path));

		static IDirectory Home()
		{
			string home = Environment.GetEnvironmentVariable("DALTANOR_HOME");
			if (string.IsNullOrEmpty(home))
				home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "DaltaNor");
			return new LocalDirectory(System.IO.Directory.CreateDirectory(home));
		}
	}

	public class LocalDirectory : IDirectory
	{
		readonly DirectoryInfo _info;

		public LocalDirectory(DirectoryInfo info) { _info = info; }

		public string Name => _info.Name;
		public string FullName => _info.FullName;
		public bool Exists { get { _info.Refresh(); return _info.Exists; } }
		public IDirectory Parent => _info.Parent == null ? null : new LocalDirectory(_info.Parent);
		public IEnumerable<IDirectory> Directories => _info.GetDirectories().Select(d => (IDirectory)new LocalDirectory(d));
		public IEnumerable<IFile> Files => _info.GetFiles().Select(f => (IFile)new LocalFile(f));
		public void Create() => _info.Create();
		public bool FileExists(string fileName) => File.Exists(Path.Combine(FullName, fileName));
		public IFile CreateFile(string fileName) => new LocalFile(new FileInfo(Path.Combine(FullName, fileName)));
	}

	/// <summary>OpenWrite opens or creates without truncating; Create truncates; CopyTo throws if the target exists.</summary>
	public class LocalFile : IFile
	{
		readonly FileInfo _info;

		public LocalFile(FileInfo info) { _info = info; }

		public string Name => _info.Name;
		public string FullName => _info.FullName;
		public bool Exists { get { _info.Refresh(); return _info.Exists; } }
		public long Length { get { _info.Refresh(); return _info.Length; } }
		public IDirectory Directory => new LocalDirectory(_info.Directory);
		public Stream Create() => _info.Create();
		public Stream OpenRead() => _info.OpenRead();
		public Stream OpenWrite() => _info.OpenWrite();
		public IFile CopyTo(string path) => new LocalFile(_info.CopyTo(path));
		public void Delete() => _info.Delete();
	}
}
