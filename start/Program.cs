using System;
using UnityEngine;

namespace Passage.Start
{
    public static class Program
    {
        /// <summary>
        /// Starts the game from its preloader. Options: --frames N (default 600), --data DIR
        /// (where PlayerPrefs and saves go; default a folder under the temp folder).
        /// </summary>
        public static int Main(string[] args)
        {
            int frames = 600;
            string data = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
                if (args[i] == "--data") data = args[i + 1];
            }

            Engine.Reset(data);
            string scene = new Host(Console.Out).Run(frames);
            return scene == null ? 1 : 0;
        }
    }
}
