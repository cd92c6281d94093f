/*
 * Static logging helpers. Assert and FixMaterialInEditor carry Conditional("UNITY_EDITOR"), so
 * calls to them are compiled out unless that symbol is defined. GetLogString builds a time-stamped
 * line from a format string and its arguments.
 */
using UnityEngine;
using System.Diagnostics;
using System;

public class DebugUtil
{

	[Conditional("UNITY_EDITOR")]
	public static void Assert(bool test,string assertString)
	{
	}

	[Conditional("UNITY_EDITOR")]
	public static  void FixMaterialInEditor(GameObject go)
	{
	}

	public static void Log(string str, params object[] args)
    {
    }

    public static void LogWarning(string str, params object[] args)
    {
    }

    public static void LogError(string str, params object[] args)
    {
    }

    private static string GetLogString(string str, params object[] args)
    {
     
        string resStr = string.Empty;

			// Prefix of hours, minutes, seconds and milliseconds plus a space, e.g. "14:03:07.250
			// ", before the message.
			resStr = DateTime.Now.ToString ("HH:mm:ss.fff")+" ";
			// string.Format throws FormatException if the text names a placeholder index with no
			// matching argument.
			resStr += string.Format (str, args);
      
        return resStr;
    }
}
