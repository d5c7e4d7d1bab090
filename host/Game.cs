// The host's game session: the frame loop at 30 frames a second and the typed commands.
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Minebreaker.Host
{
    /// <summary>
    /// Runs the game frame by frame from typed commands, and writes everything it reports to the
    /// writer given to the constructor.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Frames last a fixed 1/30 s, and Wait turns seconds into a frame count: wait 1 runs 30
        /// frames and wait 0.1 runs 3.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        readonly TextWriter _out;
        /// <summary>
        /// Holds the instance IDs of message boxes already printed. Entries are never removed, so
        /// each box prints once per session.
        /// </summary>
        readonly HashSet<int> _msgBoxes = new HashSet<int>();

        public Game(TextWriter output)
        {
            _out = output;
        }

        public bool Quit { get; private set; }

        public void Start(string scene)
        {
            // Both handlers are hooked before Services start and the first scene is built, so
            // reports raised during that build already reach the output.
            EngineLoop.Reported += (kind, text) => _out.WriteLine("[" + kind + "] " + text);
            EngineLoop.SceneBuilder = Scenes.Build;
            Services.Start();
            Scenes.Build(scene);
        }

        public void Run(TextReader input)
        {
            string line;
            // Stops at the end of input, or as soon as Quit is set by the quit command or by a
            // quit request seen in a frame.
            while (!Quit && (line = input.ReadLine()) != null)
                Command(line);
        }

        public void Wait(float seconds)
        {
            // The count is rounded, not truncated: wait 0.01 is 0.3 frames, which rounds to none.
            // A frame that sets Quit also ends the loop early.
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
            // Runs after the tick, so a message box opened during it prints in the same frame.
            ReportMsgBoxes();
            if (Application.quitRequested)
                Quit = true;
        }

        public void Command(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                return;
            // Splits only at the first space: "type name hello world" gives the command "type" and
            // the argument "name hello world".
            string[] words = line.Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "wait":
                    // Invariant culture, so "0.5" parses the same on any locale. An empty or
                    // malformed argument throws FormatException.
                    Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "show":
                    _out.Write(Screen.Show());
                    break;
                case "click":
                    Click<UIButton>(arg);
                    break;
                case "toggle":
                    Click<UIToggle>(arg);
                    break;
                case "type":
                    // A second split gives the field name, then the text. With no text, the field
                    // is set to the empty string.
                    string[] field = arg.Split(' ', 2);
                    UIInput input = Find<UIInput>(field[0]);
                    if (input != null)
                        input.value = field.Length > 1 ? field[1] : string.Empty;
                    break;
                case "touch":
                case "drag":
                case "release":
                    if (VideoOpen())
                        break;
                    // Needs two numbers, as in "touch 100 200". A single number throws
                    // IndexOutOfRangeException.
                    string[] xy = arg.Split(' ');
                    var pos = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
                    UICamera.Touch(words[0] == "touch" ? UICamera.TouchPress : words[0] == "drag" ? UICamera.TouchDrag : UICamera.TouchRelease, pos);
                    break;
                case "key":
                    // The argument is not read: every key command presses Escape, then runs one
                    // frame so the press is handled before the next command.
                    Input.PressKey(KeyCode.Escape);
                    Frame();
                    break;
                case "ad":
                    // "ad finish" finishes the video; any other argument, empty included, skips
                    // it. A false result prints that no video is open.
                    if (!(arg == "finish" ? AdService.Finish() : AdService.Skip()))
                        _out.WriteLine("no video is open");
                    break;
                case "peer":
                    GooglePlayGames.PlayGamesPlatform.Peer(arg);
                    break;
                case "battery":
                    AndroidJavaObject.Device["battery"] = int.Parse(arg);
                    break;
                case "server":
                    if (arg == "up")
                        Services.GameServerUp();
                    break;
                case "quit":
                    Quit = true;
                    break;
                default:
                    _out.WriteLine("unknown command: " + line);
                    break;
            }
            // Runs after every command that gets this far, so a click that opens a box prints it
            // at once. Blank and # lines return before this.
            ReportMsgBoxes();
        }

        // Finds the active component named so, in the topmost window first.
        T Find<T>(string name) where T : Component
        {
            // Searches the windows from Screen.Windows, top first, then the engine's root objects.
            // The first name match wins, so a duplicate name resolves to the topmost window.
            IEnumerable<GameObject> roots = Screen.Windows().Select(w => w.gameObject).Concat(EngineLoop.RootObjects);
            T found = roots.SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault(c => c.name == name);
            if (found == null)
                _out.WriteLine("no " + typeof(T).Name + " " + name);
            return found;
        }

        void Click<T>(string name) where T : Component
        {
            // While a video is open, Find is skipped, so only the video message prints.
            T target = VideoOpen() ? null : Find<T>(name);
            if (target == null)
                return;
            if (UICamera.Covering(target.gameObject) != null)
                _out.WriteLine(name + " is covered");
            else if (!UICamera.Click(target.gameObject))
                _out.WriteLine(name + " is disabled");
        }

        // A video ad covers the whole screen: nothing can be tapped while it plays.
        bool VideoOpen()
        {
            if (AdService.VideoOpen)
                _out.WriteLine("a video is open");
            return AdService.VideoOpen;
        }

        // Message boxes are printed as they open.
        void ReportMsgBoxes()
        {
            foreach (MsgBox box in UnityEngine.Object.FindObjectsOfType<MsgBox>())
            {
                // HashSet.Add returns false for an ID already seen. The title prefix appears only
                // when a title label has text, giving "Title: comment" or just "comment".
                if (_msgBoxes.Add(box.GetInstanceID()))
                    _out.WriteLine("[msgbox] " + (box._uiLabelTitle != null && !string.IsNullOrEmpty(box._uiLabelTitle.text) ? box._uiLabelTitle.text + ": " : "") + box._uiLabelComment.text);
            }
        }
    }
}
