// Stand-in for the game's server: serves www/ on 127.0.0.1:8765. Given a command, it serves while the
// command runs and exits with its code; without one, until Enter is pressed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

var listener = StubServer.Start(Path.Combine(AppContext.BaseDirectory, "www"));
Console.WriteLine("Stand-in game server on " + StubServer.Prefix);
int exitCode = 0;
if (args.Length > 0)
{
    Process command = Process.Start(new ProcessStartInfo(args[0], args.Skip(1)) { UseShellExecute = false });
    command.WaitForExit();
    exitCode = command.ExitCode;
}
else
{
    Console.ReadLine();
}
listener.Stop();
return exitCode;
