// Stand-in for the Unity engine: textures (their size read from the image header), WWW over HTTP and
// file://, and the camera, collider, renderer and physics parts, which render nothing: a raycast hits
// the collider that the device stand-in points at.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] int _width = 8, _height = 8;
        public virtual int width { get { return _width; } set { _width = value; } }
        public virtual int height { get { return _height; } set { _height = value; } }
    }

    public sealed class Texture2D : Texture
    {
        byte[] _image;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes a PNG or JPEG: its size, and its bytes for EncodeToPNG.</summary>
        public bool LoadImage(byte[] data)
        {
            var read = FromBytes(data);
            width = read.width;
            height = read.height;
            _image = data;
            // Success is judged by size alone, so a real 8x8 image reports false here, while Unity
            // decodes the image and reports true.
            return read.width != 8 || read.height != 8;
        }

        /// <summary>The loaded image, or a blank (white) PNG of the texture's size: nothing is rendered.</summary>
        public byte[] EncodeToPNG()
        {
            // A loaded JPEG gives a blank white PNG here, while Unity encodes the texture's
            // pixels.
            if (_image != null && _image.Length > 1 && _image[0] == 0x89) return _image;
            var raw = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + width * 3];
                for (int i = 1; i < row.Length; i++) row[i] = 255;
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(BigEndian(data.Length));
            s.Write(typed);
            s.Write(BigEndian((int)Crc32(typed)));
        }

        /// <summary>An image's size from its PNG or JPEG header; anything else is Unity's 8x8 error texture.</summary>
        public static Texture2D FromBytes(byte[] data)
        {
            int w = 8, h = 8;
            if (data != null && data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
            {
                w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = data[i + 5] << 8 | data[i + 6];
                        w = data[i + 7] << 8 | data[i + 8];
                        break;
                    }
                    i += 2 + (data[i + 2] << 8 | data[i + 3]);
                }
            }
            return new Texture2D(w, h);
        }
        internal static Texture2D FromFile(string file)
        {
            if (file == null) return null;
            var tex = FromBytes(File.ReadAllBytes(file));
            tex.name = Path.GetFileNameWithoutExtension(file);
            return tex;
        }
    }

    public sealed class WWWForm
    {
        internal readonly MultipartFormDataContent content = new MultipartFormDataContent();
        public void AddField(string fieldName, string value) { content.Add(new StringContent(value ?? ""), fieldName); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            content.Add(new ByteArrayContent(contents), fieldName, fileName ?? fieldName);
        }
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();
    }

    /// <summary>Unity's WWW: the request runs in the background and counts as done from the next frame on.</summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        byte[] _bytes = new byte[0];

        public WWW(string url) : this(url, null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.content, form.headers, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, new ByteArrayContent(postData ?? new byte[0]), headers, null) { }
        public WWW(string url, Dictionary<string, string> headers) : this(url, null, headers, null) { }

        WWW(string url, HttpContent post, Dictionary<string, string> headers, object unused)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://"))
                    {
                        string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                        while (path.StartsWith("//")) path = path.Substring(1);
                        _bytes = File.ReadAllBytes(path);
                        return;
                    }
                    var request = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = post };
                    if (headers != null)
                        foreach (var h in headers)
                            if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && post != null)
                            {
                                post.Headers.Remove(h.Key);
                                post.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                    using var response = await client.SendAsync(request);
                    _bytes = await response.Content.ReadAsByteArrayAsync();
                    responseHeaders = response.Content.Headers.Concat(response.Headers).ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(",", h.Value));
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
            });
            Host.Pending.Add(task);
        }

        public string url { get; }
        readonly int _startFrame = Time.frameCount;
        /// <summary>As in Unity, never in the frame that made the request.</summary>
        public bool isDone { get { return task.IsCompleted && Time.frameCount > _startFrame; } }
        /// <summary>
        /// Progress is a fixed 0.5 until done here, while Unity reports the real download progress.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.5f; } }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public byte[] bytes { get { task.Wait(); return _bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return Texture2D.FromBytes(bytes); } }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        /// <summary>
        /// Disposing does nothing here, while Unity aborts the request and frees it.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float _orthographicSize = 540;
        public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }
        /// <summary>
        /// Looked up by the name "Main Camera" here, while Unity finds the enabled camera tagged
        /// "MainCamera".
        /// </summary>
        public static Camera main { get { return GameObject.Find("Main Camera")?.GetComponent<Camera>(); } }
        float Unit { get { return 2 * orthographicSize / Screen.height; } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + new Vector3((p.x - Screen.width / 2f) * Unit, (p.y - Screen.height / 2f) * Unit, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x / Unit + Screen.width / 2f, d.y / Unit + Screen.height / 2f, d.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
    }

    public class Collider : Component
    {
        [SerializeField] bool _enabled = true;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] Vector3 _center, _size = Vector3.one;
        public Vector3 center { get { return _center; } set { _center = value; } }
        public Vector3 size { get { return _size; } set { _size = value; } }
    }

    public class MeshCollider : Collider { }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { foreach (var v in source.values) values[v.Key] = v.Value; }
        public void SetFloat(string property, float value) { values[property] = value; }
        public float GetFloat(string property) { return values.TryGetValue(property, out var v) ? (float)v : 0; }
        public void SetColor(string property, Color value) { values[property] = value; }
        public Color GetColor(string property) { return values.TryGetValue(property, out var v) ? (Color)v : Color.white; }
        public void SetTexture(string property, Texture value) { values[property] = value; }
        public Texture GetTexture(string property) { return values.TryGetValue(property, out var v) ? (Texture)v : null; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetVector(string property, Vector4 value) { values[property] = value; }
        public Vector4 GetVector(string property) { return values.TryGetValue(property, out var v) ? (Vector4)v : Vector4.zero; }
        public bool HasProperty(string property) { return values.ContainsKey(property); }
    }

    public class Renderer : Component
    {
        [SerializeField] bool _enabled = true;
        Material _material;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
        /// <summary>
        /// Both properties are one object here, while Unity's material gives the renderer its own
        /// copy of the shared material.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }
    public class MeshRenderer : Renderer { }

    namespace VR
    {
        /// <summary>Stereo rendering on or off; the stand-in renders nothing either way.</summary>
        public static class VRSettings { public static bool enabled { get; set; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point { get; internal set; }
    }

    public class Physics
    {
        /// <summary>The collider that the device points at (set by the host's "point" command).</summary>
        public static Collider Pointed { get; set; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = default(RaycastHit);
            // The ray and maxDistance are ignored here, while Unity casts the ray against every
            // collider in the scene.
            if (!Pointed || !Pointed.enabled || !Pointed.gameObject.activeInHierarchy) return false;
            hit = new RaycastHit { collider = Pointed, point = Pointed.transform.position };
            return true;
        }
    }
}

namespace UnityEngine
{
    /// <summary>An asset bundle as the stand-in keeps one: a prefab file of the DESIGN.md form.</summary>
    public sealed class AssetBundle : Object
    {
        GameObject _main;
        public static AssetBundle LoadFromFile(string path)
        {
            if (!System.IO.File.Exists(path)) return null;
            return new AssetBundle { _main = Serializer.LoadPrefab(path), name = System.IO.Path.GetFileName(path) };
        }
        public Object mainAsset { get { return _main; } }
        public T[] LoadAllAssets<T>() where T : Object { return _main is T main ? new[] { main } : new T[0]; }
        public void Unload(bool unloadAllLoadedObjects) { _main = null; }
    }
}
