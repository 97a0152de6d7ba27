// Stand-in for the Unity engine: Resources read from files beside the program, text and texture
// assets, materials, skins and WWW downloads. Not Unity's code; written from its callers in this
// repository.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// A file under the Resources folder beside the program, named without its extension:
        /// .json, .xml and .txt give a TextAsset, .png a Texture2D; none gives null. An asset is
        /// loaded once and shared.
        /// </summary>
        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset) && asset != null)
                return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string extension in new[] { ".json", ".xml", ".txt" })
                if (File.Exists(file + extension))
                    return loaded[path] = new TextAsset(File.ReadAllText(file + extension));
            if (File.Exists(file + ".png"))
                return loaded[path] = new Texture2D(File.ReadAllBytes(file + ".png"));
            return null;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>The size comes from the PNG header (IHDR) of the image's own bytes.</summary>
        internal Texture2D(byte[] png)
        {
            width = ReadBigEndian(png, 16);
            height = ReadBigEndian(png, 20);
        }

        private static int ReadBigEndian(byte[] bytes, int offset)
        {
            return bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public void SetVector(string name, Vector4 value) { vectors[name] = value; }

        public Vector4 GetVector(string name)
        {
            Vector4 value;
            vectors.TryGetValue(name, out value);
            return value;
        }
    }

    public class GUISkin : Object
    {
    }

    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// Reads file:// and http:// URLs for real. The request completes in the constructor, so a
    /// coroutine that yields it resumes on the next frame.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private byte[] bytes;

        public bool isDone { get; private set; }
        /// <summary>Empty on success.</summary>
        public string error { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return bytes == null ? null : new Texture2D(bytes); } }

        public WWW(string url)
        {
            error = "";
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    bytes = File.ReadAllBytes(uri.LocalPath);
                }
                else
                {
                    HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                        bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    else
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }

        /// <summary>Releases the downloaded bytes.</summary>
        public void Dispose()
        {
            bytes = null;
        }
    }
}
