// Stand-in for the Firebase Realtime Database (Firebase is not available here): a small working
// replacement that keeps the whole tree in one JSON file, Application.persistentDataPath/firebase.json.
// A value set under a path is read back from that path.
using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        private static FirebaseDatabase _defaultInstance;

        // Raw text (nicknames in any language) is written as is, not as \u escapes.
        private static readonly JsonSerializerOptions _writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static FirebaseDatabase DefaultInstance
        {
            get { return _defaultInstance ?? (_defaultInstance = new FirebaseDatabase()); }
        }

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(this, new string[0]); }
        }

        internal static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "firebase.json"); }
        }

        internal static string ToJson(JsonNode node)
        {
            return node == null ? null : node.ToJsonString(_writeOptions);
        }

        internal JsonNode Get(string[] path)
        {
            JsonNode node = ReadTree();
            foreach (string key in path)
            {
                JsonObject obj = node as JsonObject;
                if (obj == null || !obj.TryGetPropertyValue(key, out node))
                {
                    return null;
                }
            }
            return node;
        }

        // A null value removes what is at the path, as in Firebase.
        internal void Set(string[] path, JsonNode value)
        {
            JsonObject root = ReadTree();
            if (path.Length == 0)
            {
                root = value as JsonObject ?? new JsonObject();
            }
            else
            {
                JsonObject obj = root;
                for (int i = 0; i < path.Length - 1; ++i)
                {
                    JsonObject next = obj[path[i]] as JsonObject;
                    if (next == null)
                    {
                        next = new JsonObject();
                        obj[path[i]] = next;
                    }
                    obj = next;
                }
                if (value == null)
                {
                    obj.Remove(path[path.Length - 1]);
                }
                else
                {
                    // An empty object is stored and read back as {} here, while Firebase keeps no
                    // empty node, so there its snapshot would not exist.
                    obj[path[path.Length - 1]] = value;
                }
            }

            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // The whole tree is rewritten to the local file on each set, whereas Firebase sends
            // the write to its server.
            File.WriteAllText(FilePath, ToJson(root));
        }

        private JsonObject ReadTree()
        {
            if (!File.Exists(FilePath))
            {
                return new JsonObject();
            }
            return JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject ?? new JsonObject();
        }
    }

    public class DatabaseReference
    {
        private readonly FirebaseDatabase _database;
        private readonly string[] _path;

        internal DatabaseReference(FirebaseDatabase database, string[] path)
        {
            _database = database;
            _path = path;
        }

        /// <summary>
        /// Keys are not checked here; Firebase rejects paths containing '.', '#', '$', '[' or ']',
        /// which this stub stores as they are.
        /// </summary>
        public DatabaseReference Child(string pathString)
        {
            string[] add = pathString.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string[] path = new string[_path.Length + add.Length];
            _path.CopyTo(path, 0);
            add.CopyTo(path, _path.Length);
            return new DatabaseReference(_database, path);
        }

        public FirebaseTask SetRawJsonValueAsync(string jsonValue)
        {
            return new FirebaseTask(() => _database.Set(_path, jsonValue == null ? null : JsonNode.Parse(jsonValue)));
        }

        public FirebaseTask<DataSnapshot> GetValueAsync()
        {
            return new FirebaseTask<DataSnapshot>(() => new DataSnapshot(_database.Get(_path)));
        }
    }

    public class DataSnapshot
    {
        private readonly string _json;

        internal DataSnapshot(JsonNode node)
        {
            _json = FirebaseDatabase.ToJson(node);
        }

        public bool Exists
        {
            get { return _json != null; }
        }

        public string GetRawJsonValue()
        {
            return _json;
        }
    }
}
