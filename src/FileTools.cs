/*
 * Static helpers that read and write whole files, either as UTF-8 text or as raw bytes, at a given
 * path or at a path relative to Application.persistentDataPath. Reads return null when the file
 * does not exist. Writes replace any existing file, except AppendTextToPersistent, which adds to
 * the end of it.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;

public class FileTools {
	public FileTools() {

	}

	/// <summary>
	/// Reads the whole file into one buffer sized from the stream length and decodes it as UTF-8.
	/// </summary>
	public static String ReadLocalString(string path) {
		if (File.Exists (path)) {
			using (FileStream fileStram = new FileStream (path, FileMode.Open)) {
				int fileLength = (int)fileStram.Length;
                byte[] data = new byte[fileLength];
				int read = fileStram.Read (data, 0, data.Length);

				string result = System.Text.Encoding.UTF8.GetString (data);

				fileStram.Close ();
				return result;
			}
		} 
		return null;
	}

	public static void WriteLocalString(string path,String data){
        // File.Create truncates an existing file and throws if the directory does not exist,
        // unlike the persistent helpers, which create it first.
        var outFile = File.Create(path);
        byte[] info = System.Text.Encoding.UTF8.GetBytes ( data);                         
		outFile.Write (info, 0, info.Length);

		outFile.Close ();
		
	}

	public static void WriteLocalBytes(string path , byte[] data) {                
		var outFile = File.Create(path);      

		outFile.Write (data, 0, data.Length);
		outFile.Close ();
	}

	public static String ReadTextFromPersistent(string path) {
		// Path.Combine returns the second path unchanged when it is rooted, so an absolute path
		// ignores persistentDataPath.
		string filePath = Path.Combine(Application.persistentDataPath, path);
		if(!File.Exists(filePath)) {
			return null;
		}
		//Define a file stream pointed at the persistant data.
		FileStream fileStream = new FileStream (filePath, FileMode.Open);

		// StreamReader decodes by any byte-order mark and falls back to UTF-8.
		StreamReader reader = new StreamReader(fileStream);
		string text = reader.ReadToEnd();
		//Close our file stream.
		if(fileStream!=null){
			fileStream.Close ();
		}
		if (reader != null) {
			reader.Close ();
		}
		return text;
	}

	/// <summary>
	/// 在persistent文件下查看是否含有目录;
	/// </summary>
	/// <returns><c>true</c>, if the file exists at persistent, <c>false</c> otherwise.</returns>
	/// <param name="filePath">File path.</param>
	public static bool FileExistAtPersistent(string filePath){
		string path = Path.Combine(Application.persistentDataPath, filePath);
		if(File.Exists(path)){
			return true;
		}else{
			return false;
		}

	}
	/// <summary>
	/// 保存writer里面的内容到persistent.
	/// </summary>
	public static void SaveTextToPersistent(string filePath, string txt) {
		string path = Path.Combine(Application.persistentDataPath, filePath);
		string dir = Path.GetDirectoryName (path);
		// Creates the whole missing directory chain so File.WriteAllText, which overwrites, can
		// create the file.
		if(!Directory.Exists(dir)) {
			Directory.CreateDirectory (dir);
		}
		File.WriteAllText(path, txt);	
	}

	/// <summary>
	/// 向文本文件中添加文本
	/// </summary>
	/// <param name='filePath'>
	/// 文件路径.
	/// </param>
	/// <param name='txt'>
	///添加的文本;每次添加一行
	/// </param>
	public static void AppendTextToPersistent(string filePath, string txt)
	{
		string path = Path.Combine(Application.persistentDataPath, filePath);
		string dir = Path.GetDirectoryName (path);
		if(!Directory.Exists(dir)) {
			Directory.CreateDirectory (dir);
		}
		// No newline is added, so the caller must include one, as test does with "a\n".
		File.AppendAllText(path, txt);
	}
	public static void test(){
		AppendTextToPersistent ("/sdcard/lannenor/debuglog/log.txt", "a\n");
	}
}
