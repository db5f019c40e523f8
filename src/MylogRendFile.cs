/*
 * Turns a text log file into LogStruct records, one for each run of lines that ends with a blank
 * line. Tagged lines set the type, message or stack trace, and other lines extend the stack trace.
 * Read collects records until ReadOne stops it or Release marks the reader disposed, and then
 * closes the stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public struct LogStruct
{
	public DebugMessage Cabblack;//详细内容等，只用于显示
	public string logString;//按照函数，文件名+行号
	public string stackTrace;//函数名
	public LogType type;// 错误等级

	public LogStruct(DebugMessage c, string l, string s, LogType t) { Cabblack = c; logString = l; stackTrace = s; type = t; }
}

public class MylogRendFile
{
	private StreamReader m_Stream;
	private bool m_showRepect;
	private List<LogStruct> m_logList = new List<LogStruct>();
	private bool m_isDispose = false;

	public MylogRendFile(string file, bool showRepect)
	{
		m_Stream = new StreamReader(file);
		m_showRepect = showRepect;
	}

	public void Release()
	{
		if(m_Stream != null)
		{
			m_Stream.Close();
			m_Stream = null;
		}
		m_logList.Clear();
		m_logList = null;
		m_isDispose = true;
	}

	public List<LogStruct> GetLogList()
	{
		return m_logList;
	}

	public void Read()
	{
		LogStruct oneLog;
		while (!m_isDispose && m_Stream != null && ReadOne(out oneLog) == true)
		{
			if (oneLog.Equals(default(LogStruct)))
				continue;
			if (m_showRepect)
				m_logList.Add(oneLog);
			else 
			{
				// Contains on a struct compares all four fields by value, so when m_showRepect is
				// false only exact repeats are dropped.
				if (!m_logList.Contains(oneLog))
				{
					m_logList.Add(oneLog);
				}
			}
		}
		// The stream is closed and nulled here, so each instance reads only once.
		if (m_Stream != null)
		{
			m_Stream.Close();
			m_Stream = null;
		}
	}


	/// <summary>
	/// 细节：
	/// 1、现在读取方式，每一组log信息之间用一个“空”行分隔开，如果是空行，则结束Read
	/// </summary>
	/// <param name="oneLog"></param>
	/// <returns></returns>
	private bool ReadOne(out LogStruct oneLog)
	{
		oneLog = new LogStruct();
		string curLog;
		do
		{
			curLog = m_Stream.ReadLine();
			if (curLog == null)
				break;
			if (curLog.Contains("[LogType]:"))
			{
				try
				{
					// 10 is the length of "[LogType]:", and the 21 and 14 below match the lengths
					// of their own tags, so each branch assumes its tag starts the line. A type
					// name that fails to parse leaves the type at its default.
					string realStr = curLog.Substring(10);
					realStr.Trim();
					oneLog.type = (LogType)Enum.Parse(typeof(LogType), realStr);
				}
				catch (Exception) { }
			}
			else if (curLog.Contains("[Exception Occurred]:"))
			{
				try
				{
					string realStr = curLog.Substring(21);
					oneLog.logString = realStr;
				}
				catch (Exception) { }
			}
			else if (curLog.Contains("[Stack Trace]:"))
			{
				try
				{
					string realStr = curLog.Substring(14);
					oneLog.stackTrace = realStr;
				}
				catch (Exception) { }
			}
			else if (!string.IsNullOrEmpty(curLog))
			{
				string realStr = curLog;
				// Untagged lines are joined onto the stack trace with no separator between them.
				oneLog.stackTrace += realStr;
			}
		} while (!m_isDispose && m_Stream.EndOfStream == false
				&&  string.IsNullOrEmpty(curLog) == false
				&& curLog != "\r\n"
				&& curLog != "\n");
		return curLog != null;
	}
}
