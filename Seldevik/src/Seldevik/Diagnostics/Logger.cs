using System;
using System.Diagnostics;

namespace Seldevik.Diagnostics;

/// <summary>
/// Represents a class used for logging messages with different log levels.
/// </summary>
public static class Logger
{
	/// <summary>
	/// Logs a debug-level message.
	/// </summary>
	/// <param name="msg">The message to be logged.</param>
	[Conditional("DEBUG")]
	public static void Debug(string msg)
	{
	}


	/// <summary>
	/// Logs an informational message.
	/// </summary>
	/// <param name="msg">The message to be logged.</param>
	public static void Info(string msg)
	{
	}


	/// <summary>
	/// Logs a warning message.
	/// </summary>
	/// <param name="msg">The message to be logged.</param>
	public static void Warn(string msg)
	{
	}


	/// <summary>
	/// Represents a logging function for handling errors.
	/// </summary>
	/// <param name="msg">The message to be logged.</param>
	public static void Error(string msg)
	{
	}


	/// <summary>
	/// Logs the specified exception as an error message.
	/// </summary>
	/// <param name="ex">The exception to be logged.</param>
	public static void Error(Exception ex)
	{
	}


	/// <summary>
	/// Logs a fatal error message.
	/// </summary>
	/// <param name="ex">The exception representing the fatal error.</param>
	public static void Fatal(Exception ex)
	{
	}
}
