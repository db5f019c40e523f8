/*
 * Routes game log messages: with bDebug on they go to the Unity console, otherwise on iPhone and
 * Android they are kept in a history capped at maxLogNum. On those phones, exceptions and asserts
 * from the engine's log callback or from DebugLogException are queued. Update then moves one per
 * frame into a per-day text file and the history. The queue drains only while an enabled MyLog
 * component exists, and Awake sets the folder and flags that the static methods read.
 */
using System;
using System.Collections;
using System.Net;
using System.Collections.Generic;

using UnityEngine;
using System.IO;

public class MyLog : MonoBehaviour
{
	static string sDebugFilePath;
	public bool m_debug = true;

	public static bool bDebug = true;

	static int maxLogNum = 100;
	static List<LogStruct> m_logHistoryList = new List<LogStruct>();
	static Queue<LogStruct> m_logQueue = new Queue<LogStruct>();

	static bool m_collectLogMsg = false;

	void Awake()
	{
		this.enabled = true;
		GameObject.DontDestroyOnLoad(this.gameObject);

		sDebugFilePath = Application.persistentDataPath + "/debug";
		if (!Directory.Exists(sDebugFilePath))
		{
			Directory.CreateDirectory(sDebugFilePath);
		}

		bDebug = m_debug;

		// Collection is on only for iPhone and Android players; elsewhere HandleLog ignores every
		// message and nothing is queued.
		m_collectLogMsg = ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android));
	}

	void Update()
	{
		// At most one queued report is handled per frame, so a burst of exceptions reaches disk
		// over several frames.
		if (m_logQueue.Count > 0)
		{
			LogStruct log = m_logQueue.Dequeue();

			if (log.Cabblack != null)
			{
				log.Cabblack(log.logString, log.stackTrace, log.type);
				// Clearing the callback leaves the history entry without one, like the entries
				// Log, LogWarning and LogError add directly.
				log.Cabblack = null;
			}

			AddLogToHistory(log);
		}
	}

	static void AddLogToHistory(LogStruct log)
	{
		// Keeps at most maxLogNum (100) entries: adding a 101st first drops the oldest.
		if (m_logHistoryList.Count >= maxLogNum)
		{
			m_logHistoryList.RemoveAt(0);
		}

		m_logHistoryList.Add(log);
	}

	void OnEnable()
	{
		Application.RegisterLogCallback(HandleLog);
	}

	void OnDisable()
	{
		Application.RegisterLogCallback(null);
	}

	void HandleLog(string logString, string stackTrace, LogType type)
	{
		if (m_collectLogMsg)
		{
			if ((type == LogType.Exception) || (type == LogType.Assert))
			{
				AddLogToQueue(logString, stackTrace, type);
			}
		}
	}

	static void WriteToText(string l, string s, LogType t)
	{
		if (!Directory.Exists(sDebugFilePath))
		{
			Directory.CreateDirectory(sDebugFilePath);
		}

		// Example: a report on 7 March gives the suffix _3_7, so an exception goes to
		// LogException_3_7.txt. Month and day are not zero-padded and the year is absent, so the
		// same date in another year appends to the same file.
		string name = "_" + System.DateTime.Now.Month.ToString() + "_" + System.DateTime.Now.Day.ToString();
		string content = "[LogType]:" + t.ToString() + "\r\n[Exception Occurred]:" + l + "\r\n[Stack Trace]:" + s + "\r\n\r\n";
		switch (t)
		{
			case LogType.Exception:
			MobileTextStream.CreateFile(sDebugFilePath, "LogException" + name + ".txt", content.ToString(), false);
			break;
			case LogType.Assert:
			MobileTextStream.CreateFile(sDebugFilePath, "LogAssert" + name + ".txt", content.ToString(), false);
			break;
			case LogType.Error:
			MobileTextStream.CreateFile(sDebugFilePath, "LogError" + name + ".txt", content.ToString(), false);
			break;
			case LogType.Warning:
			MobileTextStream.CreateFile(sDebugFilePath, "LogWarning" + name + ".txt", content.ToString(), false);
			break;
			case LogType.Log:
			MobileTextStream.CreateFile(sDebugFilePath, "LogLog" + name + ".txt", content.ToString(), false);
			break;
		}
	}

	static void AddLogToQueue(string l, string s, LogType t)
	{
		try
		{
			LogStruct l2 = new LogStruct(WriteToText, l, s, t);

			// A report that Contains finds in the queue or in the history is dropped rather than
			// queued again.
			if (m_logQueue.Contains(l2))
			{
				return;
			}

			if (m_logHistoryList.Contains(l2))
			{
				return;
			}

			m_logQueue.Enqueue(l2);
		}
		catch (Exception)
		{
		}
	}

	public static void Log(object msg)
	{
		if (bDebug)
		{
			Debug.Log(msg);
		}
		else if (m_collectLogMsg)
		{
			LogStruct l = new LogStruct(null, msg.ToString(), string.Empty, LogType.Log);
			AddLogToHistory(l);
		}
	}

	public static void LogWarning(object msg)
	{
		if (bDebug)
		{
			Debug.LogWarning(msg);
		}
		else if (m_collectLogMsg)
		{
			LogStruct l = new LogStruct(null, msg.ToString(), string.Empty, LogType.Warning);
			AddLogToHistory(l);
		}
	}

	public static void LogError(object msg)
	{
		if (bDebug)
		{
			Debug.LogError(msg);
		}
		else if (m_collectLogMsg)
		{
			// In collect mode errors still reach the console, unlike Log and LogWarning, and are
			// kept in history but never written to a file.
			Debug.LogError(msg);
			LogStruct l = new LogStruct(null, msg.ToString(), string.Empty, LogType.Error);
			AddLogToHistory(l);
		}
	}

	public static void DebugVector3(Vector3 v)
	{
		Log("(" + v.x + "," + v.y + "," + v.z + ")");
	}

	public static void DebugLogException(Exception ex)
	{
		if (m_collectLogMsg)
		{
			AddLogToQueue(ex.Message, ex.StackTrace, LogType.Exception);
		}
		else
		{
			LogError("[Exception Occurred]:" + ex.Message + "\r\n[Stack Trace]:" + ex.StackTrace);
		}
	}

	public static void DebugLogWebException(WebException ex)
	{
	}

	public static void DebugLogException(string l, string s = "")
	{
		if (m_collectLogMsg)
		{
			AddLogToQueue(l, s, LogType.Exception);
		}
		else
		{
			LogError("[Exception Occurred]:" + l + "\r\n[Stack Trace]:" + s);
		}
	}

	public static void DebugLog(string l)
	{
        Debug.Log(l);
	}

	public List<LogStruct> GetHistoryList()
	{
		// Returns the shared static list itself, not a copy, so callers see later additions and
		// removals.
		return m_logHistoryList;
	}
}
