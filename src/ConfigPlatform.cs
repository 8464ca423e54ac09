using System.IO;
using UnityEngine;

/// <summary>
/// Local files, kept under Application.persistentDataPath; paths are relative to it.
/// </summary>
public class ConfigPlatform
{
	static string FullPath(string path)
	{
		return Path.Combine(Application.persistentDataPath, path);
	}

	public static bool Exists(string path)
	{
		return File.Exists(FullPath(path));
	}

	public static string ReadAllText(string path)
	{
		return File.ReadAllText(FullPath(path));
	}

	public static byte[] ReadAllBytes(string path)
	{
		return File.ReadAllBytes(FullPath(path));
	}

	public static void WriteAllText(string path, string text)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(FullPath(path)));
		File.WriteAllText(FullPath(path), text);
	}

	public static void WriteAllBytes(string path, byte[] data)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(FullPath(path)));
		File.WriteAllBytes(FullPath(path), data);
	}

	/// <summary>
	/// Platforms with their own socket close it here; on this one ClientConnection closes the
	/// TcpClient itself, so there is nothing to do.
	/// </summary>
	public static void closeSocket()
	{
	}
}
