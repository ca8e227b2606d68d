// The start: dotnet run --project host [--device DIR] [--maintenance] [--offline] [--rooted] [--scene NAME]
// reads commands, one a line, from standard input (see Session.Run).
using System;
using System.Linq;

static class Program
{
	static void Main(string[] args)
	{
		string Option(string name, string fallback)
		{
			int at = Array.IndexOf(args, name);
			return at >= 0 && at + 1 < args.Length ? args[at + 1] : fallback;
		}
		using (Session session = new Session(Option("--device", "device"), "server-data",
			args.Contains("--maintenance"), args.Contains("--offline"), args.Contains("--rooted"), Option("--scene", "SplashScene")))
		{
			session.Echo = Console.WriteLine;
			foreach (string line in session.Log) Console.WriteLine(line);
			string command;
			while ((command = Console.ReadLine()) != null && command.Trim() != "quit")
			{
				if (Console.IsInputRedirected) Console.WriteLine("> " + command);
				session.Do(command);
			}
		}
	}
}
