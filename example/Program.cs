// The start: loads the first scene, then reads one command a line from standard input (see README).
using System;

public static class Program
{
    public static void Main()
    {
        Session.Start("PlayerPrefs.json");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            if (!Session.Run(line)) Console.WriteLine("? " + line);
        }
        Session.Run("quit");
    }
}
