// The start: does Unity's part for the game (builds the scenes in code, runs the frame loop) and reads typed commands.
using System;

namespace Minebreaker.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var game = new Game(Console.Out);
            game.Start(args.Length > 0 ? args[0] : Scenes.Intro);
            game.Run(Console.In);
            return 0;
        }
    }
}
