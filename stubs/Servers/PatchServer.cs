// Stand-in for the game's patch server (a CDN serving the patch list and the asset bundles): serves a folder's files.
using System;
using System.IO;

namespace Servers
{
    public class PatchServer : LocalHttpServer
    {
        readonly string _folder;

        public PatchServer(string folder)
        {
            _folder = Path.GetFullPath(folder);
        }

        protected override string ContentType { get { return "application/octet-stream"; } }

        protected override string Handle(string path, string body, ref int status)
        {
            string file = Path.GetFullPath(Path.Combine(_folder, Uri.UnescapeDataString(path).TrimStart('/')));
            if (!file.StartsWith(_folder) || !File.Exists(file))
            {
                status = 404;
                return "Not Found";
            }
            return File.ReadAllText(file);
        }
    }
}
