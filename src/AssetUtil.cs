/*
 * Reads, checks, writes and appends text files under Application.persistentDataPath, and exports
 * log lines to a text file while ignoring any failure.
 */
using UnityEngine;
using System.IO;
using System;

public class AssetUtil {
    
	
    /// <summary>
    /// Returns null when the file is missing; otherwise returns the whole file content as one
    /// string.
    /// </summary>
    public static string ReadTextFromPersistent(string path)
    {
        string fullPath = Path.Combine(Application.persistentDataPath, path);
        if (!File.Exists(fullPath))
        {
            return null;
        }
        FileStream file = new FileStream(fullPath, FileMode.Open);
        StreamReader reader = new StreamReader(file);
        string content = reader.ReadToEnd();
        if (file != null) file.Close();
        if (reader != null) reader.Close();
        return content;
    }

    public static bool FileExistAtPersistent(string filePath)
    {
        string fullPath = Path.Combine(Application.persistentDataPath, filePath);
        return File.Exists(fullPath);
    }

    /// <summary>
    /// Creates any missing parent directories, then overwrites the file with txt.
    /// </summary>
    public static void SaveTextToPersistent(string filePath, string txt)
    {
        string filename = Path.Combine(Application.persistentDataPath, filePath);
        string fileDir = Path.GetDirectoryName(filename);
        if (!Directory.Exists(fileDir))
            Directory.CreateDirectory(fileDir);
        File.WriteAllText(filename, txt);
    }

    /// <summary>
    /// Same as SaveTextToPersistent, but adds txt to the end and creates the file if it does not
    /// exist.
    /// </summary>
    public static void AppendTextToPersistent(string filePath, string txt)
    {
        string filename = Path.Combine(Application.persistentDataPath, filePath);
        string fileDir = Path.GetDirectoryName(filename);
        if (!Directory.Exists(fileDir))
            Directory.CreateDirectory(fileDir);
        File.AppendAllText(filename, txt);
    }


    public static void test() {
        AppendTextToPersistent("/sdcard/blast/log.txt", "a\n");
    }

	/// <summary>
	/// Path.Combine returns the second path when it is rooted, so the absolute path built here
	/// replaces persistentDataPath; with the default logName each line goes to log.txt.
	/// </summary>
	public static void ExportLog(string content,string logName = "log")
	{
        try
        {
            AppendTextToPersistent(string.Format("/sdcard/blast/{0}.txt", logName), content + "\n");
        }
        catch (Exception)
        {
            //ignore
        }
    }
}
