// Stand-in for Unity's Debug: log lines go to the console, as the player's log does.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// Tests and the host may listen to every line.
		public static event Action<string> Logged;

		private static void Write(string line)
		{
			Console.WriteLine(line);
			if (Logged != null)
				Logged(line);
		}

		public static void Log(object message)
		{
			Write(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Write("error: " + message);
		}

		public static void LogException(Exception exception)
		{
			// Unlike Unity, the line is prefixed so that tests can spot exceptions.
			Write("exception: " + exception);
		}
	}
}
