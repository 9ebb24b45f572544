using System;

namespace Example
{
    /// <summary>
    /// dotnet run --project example [-- SCENE]: starts the game on SCENE (Title by default) and
    /// reads one command a line until quit or the end of the input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = Host.FromEnvironment();
            host.Start(args.Length > 0 ? args[0] : "Title");
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                var output = host.Execute(line);
                if (output.Length > 0) Console.WriteLine(output.TrimEnd());
            }
        }
    }
}
