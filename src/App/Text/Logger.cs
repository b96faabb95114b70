/*
 * Writes an error to standard output as a table prefix, the source, a table separator and then the
 * message.
 */
using System;
using System.Security;

namespace App.Text
{
	internal class Logger
	{
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		public static void LogError(string source, string message)
		{
			Console.WriteLine(StringTable.GetString(2549) + source + StringTable.GetString(2572) + message);
		}
	}
}
