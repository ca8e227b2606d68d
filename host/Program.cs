// The start: dotnet run --project host [--device DIR] [--maintenance] [--offline] [--rooted] [--scene NAME]
// reads commands, one a line, from standard input (see Session.Run).
using System;
using System.Linq;

static class Program
{
	static void Main(string[] args)
	{
		int device = Array.IndexOf(args, "--device"), scene = Array.IndexOf(args, "--scene");
		using (Session session = new Session(device >= 0 && device + 1 < args.Length ? args[device + 1] : "device", "server-data",
			args.Contains("--maintenance"), args.Contains("--offline"), args.Contains("--rooted"),
			scene >= 0 && scene + 1 < args.Length ? args[scene + 1] : "SplashScene"))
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
