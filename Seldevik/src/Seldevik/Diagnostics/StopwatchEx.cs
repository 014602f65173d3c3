using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Seldevik.Diagnostics;

/// <summary>
/// Class StopwatchEx.  Used for logging the timing of code at various setions and procedures,
/// while making sure that we do not actually have to log anything in release mode.
/// 
/// The idea is simply that if you want to know the time spent in a procedure. you simply put
/// a StopwatchEx.Start() at the beginning of it and  StopwatchEx.Stop(message) at the end.
/// These calls can be nested as deep in the code as you like.
/// </summary>
public static class StopwatchEx
{
	/// <summary>
	/// One stack shared by all threads with no locking, so Start and Stop pairs only nest correctly
	/// on a single thread.
	/// </summary>
	private static Stack<Stopwatch> stopwatches = new Stack<Stopwatch>();


	/// <summary>
	/// Starts timing of a scope in a DEBUG build, pushing a new running Stopwatch onto the stack of scopes.
	/// </summary>
	[Conditional("DEBUG")]
	public static void Start()
	{
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		stopwatches.Push(stopwatch);
	}


	/// <summary>
	/// Stops timing of the innermost scope in a DEBUG build, appending the message to the log file.
	/// </summary>
	/// <param name="message">String to be written to the log file followed by the elapsed milliseconds</param>
	[Conditional("DEBUG")]
	public static void Stop(string message)
	{
		// A Stop without a matching Start is ignored instead of throwing on an empty stack.
		if (stopwatches.Count > 0)
		{
			Stopwatch stopwatch = stopwatches.Pop();
			stopwatch.Stop();

			// The file is reopened and closed for every entry so each line is flushed even if the
			// process ends abruptly; the file time is counted after the elapsed value is taken.
			using (StreamWriter writer = File.AppendText(AppDomain.CurrentDomain.BaseDirectory + "StopwatchEx.log"))
			{
				writer.WriteLine("{0}: {1} ms", message, stopwatch.ElapsedMilliseconds.ToString());
			}
		}
	}


	/// <summary>
	/// Appends the message to the log file in a DEBUG build.
	/// </summary>
	/// <param name="message">String to be written to the log file</param>
	[Conditional("DEBUG")]
	public static void Write(string message)
	{
		using (StreamWriter writer = File.AppendText(AppDomain.CurrentDomain.BaseDirectory + "StopwatchEx.log"))
		{
			// Passing the message as an argument keeps braces in it from being read as format
			// placeholders.
			writer.Write("{0}", message);
		}
	}


	/// <summary>
	/// Appends the message and a line break to the log file in a DEBUG build.
	/// </summary>
	/// <param name="message">String to be written to the log file</param>
	[Conditional("DEBUG")]
	public static void WriteLine(string message)
	{
		using (StreamWriter writer = File.AppendText(AppDomain.CurrentDomain.BaseDirectory + "StopwatchEx.log"))
		{
			writer.WriteLine("{0}", message);
		}
	}


	/// <summary>
	/// Appends an empty line to the log file in a DEBUG build.
	/// </summary>
	[Conditional("DEBUG")]
	public static void NewLine()
	{
		using (StreamWriter writer = File.AppendText(AppDomain.CurrentDomain.BaseDirectory + "StopwatchEx.log"))
		{
			writer.WriteLine("");
		}
	}


	/// <summary>
	/// Empties the log file in a DEBUG build.
	/// </summary>
	[Conditional("DEBUG")]
	public static void Clear()
	{
		// CreateText truncates the file, so after clearing it holds one empty line rather than
		// zero bytes.
		using (StreamWriter writer = File.CreateText(AppDomain.CurrentDomain.BaseDirectory + "StopwatchEx.log"))
		{
			writer.WriteLine("");
		}
	}
}
