using System;

namespace Host
{
    /// <summary>
    /// The engine's player in a console: plays a scene, takes typed commands on standard input.
    /// Usage: Host [SCENE] [--data DIR]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var scene = "Loading";
            var data = "./persistent";
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else scene = args[i];
            }

            Session.Start(scene, data);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var output = Session.Run(line);
                if (output.Length > 0) Console.Write(output);
                if (Session.HasQuit) return 0;
            }

            Session.Run("quit");
            return 0;
        }
    }
}
