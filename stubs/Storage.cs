// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage, which MonoGame does not have: one
// device, a folder on this machine under the user's local application data (SavedGames/<name>).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
	public class StorageDevice
	{
		public bool IsConnected => true;

		public StorageContainer OpenContainer(string name)
		{
			return new StorageContainer(System.IO.Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
				"SavedGames", name));
		}
	}

	public class StorageContainer : IDisposable
	{
		public string Path { get; }

		public StorageContainer(string path)
		{
			Path = path;
			Directory.CreateDirectory(path);
		}

		public void Dispose() { }
	}
}
