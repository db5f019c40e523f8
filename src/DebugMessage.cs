/*
 * Handles one queued log message (MyLog): the message, its stack trace and its kind.
 */
using UnityEngine;

public delegate void DebugMessage(string logString, string stackTrace, LogType type);
