/*
 * Static helpers for a device identifier and stream copying; the private constructor prevents
 * instances.
 */
using System.IO;
using UnityEngine;

public class GameTools
{
	/// <summary>
	/// 私有构造函数,防止实例化
	/// </summary>
	private GameTools ()
	{
	}

	//返回设备唯一标识
	public static string deviceUniqueIdentifier {
		get {
            return SystemInfo.deviceUniqueIdentifier+"0914-5";
		}
	}
	public static byte[] StreamToBytes(Stream stream){
		byte[] bytes = new byte[stream.Length];
		stream.Seek (0, SeekOrigin.Begin);
		int read = 0, n;
		// Read may return fewer bytes than requested, so the loop continues until the buffer is
		// full or Read returns 0.
		while (read < bytes.Length && (n = stream.Read (bytes, read, bytes.Length - read)) > 0)
			read += n;
		// 设置当前流的位置为流的开始
		stream.Seek (0, SeekOrigin.Begin);
		return bytes;
	}
}
