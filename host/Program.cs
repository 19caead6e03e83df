// The start: loads a scene (LogoScene unless one is named) and plays it from commands typed on standard input.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Shell.Start(args.Length > 0 ? args[0] : "LogoScene");
        Shell.Run(Console.In);
    }
}
