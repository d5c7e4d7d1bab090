// The host's game session: the frame loop at 30 frames a second and the typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Minebreaker.Host
{
    public class Game
    {
        public const float FrameTime = 1f / 30f;

        readonly TextWriter _out;

        public Game(TextWriter output)
        {
            _out = output;
        }

        public bool Quit { get; private set; }

        public void Start(string scene)
        {
            EngineLoop.Reported += (kind, text) => _out.WriteLine("[" + kind + "] " + text);
            EngineLoop.SceneBuilder = Scenes.Build;
            Services.Start();
            Scenes.Build(scene);
        }

        public void Run(TextReader input)
        {
            string line;
            while (!Quit && (line = input.ReadLine()) != null)
                Command(line);
        }

        public void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !Quit; ++i)
                Frame();
        }

        void Frame()
        {
            // Web requests answer within the frame they were sent in, so that a run does not depend on timing.
            for (int i = 0; WWW.pending > 0 && i < 1000; ++i)
                System.Threading.Thread.Sleep(10);
            EngineLoop.Tick(FrameTime);
            Input.EndFrame();
            if (Application.quitRequested)
                Quit = true;
        }

        public void Command(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                return;
            string[] words = line.Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "wait":
                    Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "show":
                    _out.Write(Screen.Show());
                    break;
                case "quit":
                    Quit = true;
                    break;
                default:
                    _out.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }
}
