// Stand-in for Unity's UnityEngine.TextAsset (the engine is not available here).
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        // The bytes as UTF-8 text, without a byte order mark.
        public string text
        {
            get { return Decode(m_Bytes); }
        }

        internal static string Decode(byte[] bytes)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }

        // Reads a file as an asset named after the file without its extension; null if absent.
        internal static TextAsset FromFile(string file)
        {
            return File.Exists(file) ? new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)) : null;
        }
    }
}
