// Stand-in for the dreamlo.com leaderboard (plain HTTP GET, text answers) used by HighScore and UploadNewHighScore:
// <base><code>/add/<name>/<score>[/<seconds>[/<text>]], <base><code>/pipe, <base><code>/pipe-get/<name>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;

namespace Servers
{
    public class HighScoreServer : LocalHttpServer
    {
        public class Entry
        {
            public string name;
            public long score;
            public string seconds; // the game sends its nation index here
            public string text;
            public string date;
        }

        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

        readonly string _file;
        readonly List<Entry> _entries = new List<Entry>();

        // The scores file is kept in $MINEBREAKER_RANK_DATA, else ~/.minebreaker-rank: one for every data folder.
        public HighScoreServer()
        {
            string folder = Environment.GetEnvironmentVariable("MINEBREAKER_RANK_DATA");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".minebreaker-rank");
            _file = Path.Combine(folder, "highscores.json");
            if (File.Exists(_file))
                _entries = JsonSerializer.Deserialize<List<Entry>>(File.ReadAllText(_file), JsonOptions);
        }

        protected override string ContentType { get { return "text/plain; charset=utf-8"; } }

        protected override string Handle(string path, string body, ref int status)
        {
            // Any base path and code before the command; the segments are URL-escaped (WWW.EscapeURL: '+' = space).
            string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            lock (_entries)
            {
                for (int i = 1; i < parts.Length; i++)
                {
                    if (parts[i] == "add" && i + 2 < parts.Length)
                        return Add(Decode(parts, i + 1), Decode(parts, i + 2), Decode(parts, i + 3), Decode(parts, i + 4), ref status);
                    if (parts[i] == "pipe")
                        return string.Concat(Sorted().Select((e, rank) => Row(e, rank) + "\n"));
                    if (parts[i] == "pipe-get" && i + 1 < parts.Length)
                    {
                        string name = Decode(parts, i + 1);
                        List<Entry> sorted = Sorted();
                        int rank = sorted.FindIndex(e => e.name == name);
                        return rank < 0 ? "" : Row(sorted[rank], rank);
                    }
                }
            }
            status = 404;
            return "";
        }

        // A name's better score replaces its worse one; an equal or worse score is ignored.
        string Add(string name, string scoreText, string seconds, string text, ref int status)
        {
            long score;
            if (!long.TryParse(scoreText, out score))
            {
                status = 400;
                return "ERROR";
            }
            Entry entry = _entries.Find(e => e.name == name);
            if (entry == null)
            {
                entry = new Entry { name = name, score = long.MinValue };
                _entries.Add(entry);
            }
            if (score > entry.score)
            {
                entry.score = score;
                entry.seconds = seconds == "" ? "0" : seconds;
                entry.text = text;
                entry.date = DateTime.Now.ToString("M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                File.WriteAllText(_file, JsonSerializer.Serialize(_entries, JsonOptions));
            }
            return "OK";
        }

        // Best first; equal scores keep the order they were first added in.
        List<Entry> Sorted()
        {
            return _entries.OrderByDescending(e => e.score).ToList();
        }

        // dreamlo's pipe row: name|score|seconds|text|date|index (index = 0-based rank).
        static string Row(Entry e, int rank)
        {
            return e.name + "|" + e.score + "|" + e.seconds + "|" + e.text + "|" + e.date + "|" + rank;
        }

        static string Decode(string[] parts, int index)
        {
            return index < parts.Length ? WebUtility.UrlDecode(parts[index]) : "";
        }
    }
}
