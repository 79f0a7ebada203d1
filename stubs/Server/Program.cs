// Stand-in for the app's back-end server: serves data/seed.json and data/files, keeps every change in memory, checks passwords and tokens.
// Endpoints: POST /api/login, POST /api/logout, GET /api/sync, GET /api/guest, POST /api/guest/add|delete|tryout, POST /api/favorite/add|delete, GET|POST /api/panorama, POST /api/panorama/delete, GET /files/{**path}, GET /p/{id}
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace Server;

public static class ServerApp
{
    const long TrialSeconds = 30L * 24 * 3600;

    static readonly JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
        PropertyNameCaseInsensitive = true,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    public static void Main(string[] args)
    {
        var url = "http://127.0.0.1:5080/";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--urls" && i + 1 < args.Length) url = args[++i];
            else if (args[i].StartsWith("--urls=")) url = args[i]["--urls=".Length..];
        }
        var app = Start(url);
        Console.WriteLine("Server listening on " + url);
        app.WaitForShutdown();
    }

    public static WebApplication Start(string url, string dataDir = null)
    {
        var st = Store.Load(dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"));
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(url);
        var app = builder.Build();
        Map(app, st);
        app.StartAsync().Wait();
        return app;
    }

    static void Map(WebApplication app, Store st)
    {
        app.MapPost("/api/login", async (HttpContext ctx) =>
        {
            var f = await Fields(ctx.Request);
            lock (st)
            {
                var a = st.Find(f.GetValueOrDefault("account", ""));
                if (a == null || a.Password != f.GetValueOrDefault("password", ""))
                    return Error(401, 1, "账号或密码不正确，请重新输入！");
                var trial = a.IsTryout == 1 ? st.TrialOf(a.Account) : null;
                if (a.IsTryout == 1 && !Store.Active(trial))
                    return Error(401, 2, "试用已结束，请联系销售人员");
                var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
                st.Tokens[token] = a.Account;
                return Ok(("token", token), ("account", a.Account), ("is_tryout", a.IsTryout),
                    ("panorama_count", a.PanoramaCount), ("expire_time", trial?.TryoutEndtime ?? a.ExpireTime));
            }
        });

        var api = app.MapGroup("/api").AddEndpointFilter(async (ic, next) =>
        {
            var auth = ic.HttpContext.Request.Headers.Authorization.ToString();
            User a = null;
            lock (st)
            {
                if (auth.StartsWith("Bearer ") && st.Tokens.TryGetValue(auth[7..].Trim(), out var name)) a = st.Find(name);
                if (a != null && a.IsTryout == 1 && !Store.Active(st.TrialOf(a.Account))) a = null;
            }
            if (a == null) return Error(401, 401, "登录已失效，请重新登录");
            ic.HttpContext.Items["account"] = a;
            return await next(ic);
        });

        api.MapPost("/logout", (HttpContext ctx) =>
        {
            lock (st) st.Tokens.Remove(ctx.Request.Headers.Authorization.ToString()[7..].Trim());
            return Ok();
        });

        api.MapGet("/sync", (HttpContext ctx) =>
        {
            var a = Me(ctx);
            lock (st)
            {
                var o = new JsonObject { ["errcode"] = 0, ["errmsg"] = "" };
                foreach (var kv in st.Catalogue) o[kv.Key] = kv.Value?.DeepClone();
                foreach (var g in o["goods"]!.AsArray()) g!["goods_url"] = $"{ctx.Request.Scheme}://{ctx.Request.Host}{g["goods_url"]}";
                o["favorite"] = new JsonArray(a.Favorite.Select(id => (JsonNode)id).ToArray());
                return Reply(200, o);
            }
        });

        api.MapGet("/guest", (HttpContext ctx) =>
        {
            var a = Me(ctx);
            lock (st) return Ok(("list", a.Guests.OrderByDescending(g => g.GuestAddtime).ThenByDescending(g => long.Parse(g.GuestId)).ToList()));
        });

        api.MapPost("/guest/add", async (HttpContext ctx) =>
        {
            var a = Me(ctx);
            var f = await Fields(ctx.Request);
            var name = f.GetValueOrDefault("guest_name", "").Trim();
            var mobile = f.GetValueOrDefault("guest_mobile", "").Trim();
            var sex = f.GetValueOrDefault("guest_sex", "").Trim().ToLowerInvariant() is "1" or "true" or "male" ? "1" : "0";
            if (name == "") return Error(400, 4, "请输入客户姓名");
            if (!Regex.IsMatch(mobile, "^1[0-9]{10}$")) return Error(400, 4, "请输入正确的手机号");
            lock (st)
            {
                if (a.Guests.Any(g => g.GuestMobile == mobile)) return Error(400, 4, "该手机号已存在");
                var g = new Guest { GuestId = (st.NextGuest++).ToString(), GuestName = name, GuestMobile = mobile, GuestSex = sex, GuestAddtime = Now() };
                a.Guests.Add(g);
                return Ok(("item", g));
            }
        });

        api.MapPost("/guest/delete", async (HttpContext ctx) =>
        {
            var a = Me(ctx);
            var f = await Fields(ctx.Request);
            lock (st)
            {
                var g = a.Guests.Find(x => x.GuestId == f.GetValueOrDefault("guest_id", ""));
                if (g == null) return Error(404, 5, "客户不存在");
                a.Guests.Remove(g);
                return Ok();
            }
        });

        api.MapPost("/guest/tryout", async (HttpContext ctx) =>
        {
            var a = Me(ctx);
            var f = await Fields(ctx.Request);
            var status = f.GetValueOrDefault("status", "");
            if (status != "on" && status != "off") return Error(400, 4, "参数错误");
            if (status == "on" && a.IsTryout == 1) return Error(403, 4, "试用账号不能开通试用");
            lock (st)
            {
                var g = a.Guests.Find(x => x.GuestId == f.GetValueOrDefault("guest_id", ""));
                if (g == null) return Error(404, 5, "客户不存在");
                if (status == "off")
                {
                    if (g.TryoutItem == null) return Error(400, 4, "该客户未开通试用");
                    g.TryoutItem.TryoutState = "0";
                    return Ok(("tryoutItem", g.TryoutItem));
                }
                g.TryoutItem ??= new Tryout { TryoutId = (st.NextTryout++).ToString(), TryoutName = st.NewTrialName() };
                if (st.Find(g.TryoutItem.TryoutName) == null)
                    st.Accounts.Add(new User { Account = g.TryoutItem.TryoutName, Password = "123456", IsTryout = 1, PanoramaCount = "1" });
                g.TryoutItem.TryoutState = "1";
                g.TryoutItem.TryoutEndtime = Now() + TrialSeconds;
                return Ok(("tryoutItem", g.TryoutItem));
            }
        });

        foreach (var action in new[] { "add", "delete" })
            api.MapPost("/favorite/" + action, async (HttpContext ctx) =>
            {
                var a = Me(ctx);
                var id = (await Fields(ctx.Request)).GetValueOrDefault("goods_commonid", "");
                lock (st)
                {
                    if (!st.GoodsIds.Contains(id)) return Error(404, 5, "商品不存在");
                    a.Favorite.Remove(id);
                    if (action == "add") a.Favorite.Add(id);
                    return Ok();
                }
            });

        api.MapGet("/panorama", (HttpContext ctx) =>
        {
            var a = Me(ctx);
            lock (st)
                return Ok(("panorama_count", a.PanoramaCount),
                    ("list", a.Panoramas.OrderByDescending(p => p.AddTime).ThenByDescending(p => long.Parse(p.Id)).Select(p => View(p, ctx.Request)).ToList()));
        });

        api.MapPost("/panorama", async (HttpContext ctx) =>
        {
            var a = Me(ctx);
            if (!ctx.Request.HasFormContentType) return Error(400, 4, "请上传全景图片");
            var form = await ctx.Request.ReadFormAsync();
            var file = form.Files["image"];
            if (file == null || file.Length == 0) return Error(400, 4, "请上传全景图片");
            var bytes = new MemoryStream();
            await file.CopyToAsync(bytes);
            string F(string key) => form[key].ToString().Trim();
            List<string> L(string key) => F(key).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
            lock (st)
            {
                int slots = int.TryParse(a.PanoramaCount, out var n) ? n : 0;
                if (a.Panoramas.Count >= slots && a.IsTryout != 1) return Error(403, 3, "全景仓位已满");
                while (a.Panoramas.Count > 0 && a.Panoramas.Count >= slots)
                {
                    var oldest = a.Panoramas.OrderBy(p => p.AddTime).ThenBy(p => long.Parse(p.Id)).First();
                    a.Panoramas.Remove(oldest);
                    st.Uploads.Remove($"panorama/{oldest.Id}.png");
                }
                var id = (st.NextPanorama++).ToString();
                st.Uploads[$"panorama/{id}.png"] = bytes.ToArray();
                var p = new Panorama
                {
                    Id = id, Name = F("name") == "" ? "全景" + id : F("name"), AddTime = Now(),
                    Thumb = $"/files/panorama/{id}.png", Image = $"/files/panorama/{id}.png",
                    RoomSceneId = F("room_scene_id"), RoomTypeId = F("room_type_id"), StyleId = F("style_id"),
                    IsVr = F("is_vr") is "1" or "true" ? 1 : 0, GoodsCommonids = L("goods_commonids"), SeamIds = L("seam_ids"),
                };
                a.Panoramas.Add(p);
                return Ok(("item", View(p, ctx.Request)));
            }
        });

        api.MapPost("/panorama/delete", async (HttpContext ctx) =>
        {
            var a = Me(ctx);
            var f = await Fields(ctx.Request);
            lock (st)
            {
                var p = a.Panoramas.Find(x => x.Id == f.GetValueOrDefault("id", ""));
                if (p == null) return Error(404, 5, "全景不存在");
                a.Panoramas.Remove(p);
                st.Uploads.Remove($"panorama/{p.Id}.png");
                return Ok();
            }
        });

        app.MapGet("/files/{**path}", (string path) =>
        {
            lock (st)
                if (st.Uploads.TryGetValue(path, out var bytes)) return Results.Bytes(bytes, "image/png");
            var full = Path.GetFullPath(Path.Combine(st.FilesDir, path));
            if (!full.StartsWith(st.FilesDir + Path.DirectorySeparatorChar) || !File.Exists(full)) return Error(404, 5, "文件不存在");
            return Results.File(full, ContentType(full));
        });

        app.MapGet("/p/{id}", (string id) =>
        {
            Panorama p;
            lock (st) p = st.Accounts.SelectMany(a => a.Panoramas).FirstOrDefault(x => x.Id == id);
            if (p == null) return Results.Content(Page("全景不存在", ""), "text/html; charset=utf-8", Encoding.UTF8, 404);
            return Results.Content(Page(p.Name, $"<img src=\"{WebUtility.HtmlEncode(p.Image)}\" alt=\"\" style=\"max-width:100%\">"), "text/html; charset=utf-8", Encoding.UTF8);
        });
    }

    static User Me(HttpContext ctx) => (User)ctx.Items["account"];

    static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    static object View(Panorama p, HttpRequest req) => new
    {
        id = p.Id, name = p.Name, add_time = p.AddTime, thumb = p.Thumb, url = $"{req.Scheme}://{req.Host}/p/{p.Id}", image = p.Image,
        room_scene_id = p.RoomSceneId, room_type_id = p.RoomTypeId, style_id = p.StyleId, is_vr = p.IsVr,
        goods_commonids = p.GoodsCommonids, seam_ids = p.SeamIds,
    };

    static string Page(string title, string body)
    {
        var t = WebUtility.HtmlEncode(title);
        return $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{t}</title></head><body><h1>{t}</h1>{body}</body></html>";
    }

    static string ContentType(string path) => path.EndsWith(".json", StringComparison.OrdinalIgnoreCase) ? "application/json" :
        Path.GetExtension(path).ToLowerInvariant() switch
        {
            ".png" => "image/png",
            ".jpg" or ".jpeg" => "image/jpeg",
            ".html" or ".htm" => "text/html; charset=utf-8",
            ".mp4" => "video/mp4",
            _ => "application/octet-stream",
        };

    static async Task<Dictionary<string, string>> Fields(HttpRequest req)
    {
        var d = new Dictionary<string, string>();
        if (req.HasFormContentType)
        {
            foreach (var kv in await req.ReadFormAsync()) d[kv.Key] = kv.Value.ToString();
            return d;
        }
        try
        {
            if (await JsonNode.ParseAsync(req.Body) is JsonObject o)
                foreach (var kv in o) d[kv.Key] = kv.Value?.ToString() ?? "";
        }
        catch (JsonException) { }
        return d;
    }

    static IResult Ok(params (string Key, object Value)[] fields)
    {
        var d = new Dictionary<string, object> { ["errcode"] = 0, ["errmsg"] = "" };
        foreach (var (k, v) in fields) d[k] = v;
        return Reply(200, d);
    }

    static IResult Error(int status, int code, string message) =>
        Reply(status, new Dictionary<string, object> { ["errcode"] = code, ["errmsg"] = message });

    static IResult Reply(int status, object body) =>
        Results.Text(JsonSerializer.Serialize(body, Json), "application/json; charset=utf-8", Encoding.UTF8, status);

    class Store
    {
        public List<User> Accounts;
        public JsonObject Catalogue;
        public HashSet<string> GoodsIds;
        public string FilesDir;
        public Dictionary<string, string> Tokens = new();
        public Dictionary<string, byte[]> Uploads = new();
        public long NextGuest, NextTryout, NextPanorama;

        public static Store Load(string dataDir)
        {
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(dataDir, "seed.json")), Json);
            var guests = seed.Accounts.SelectMany(a => a.Guests).ToList();
            return new Store
            {
                Accounts = seed.Accounts,
                Catalogue = seed.Catalogue,
                GoodsIds = seed.Catalogue["goods"].AsArray().Select(g => (string)g["goods_commonid"]).ToHashSet(),
                FilesDir = Path.GetFullPath(Path.Combine(dataDir, "files")),
                NextGuest = guests.Select(g => long.Parse(g.GuestId)).DefaultIfEmpty(0).Max() + 1,
                NextTryout = guests.Where(g => g.TryoutItem != null).Select(g => long.Parse(g.TryoutItem.TryoutId)).DefaultIfEmpty(0).Max() + 1,
                NextPanorama = seed.Accounts.SelectMany(a => a.Panoramas).Select(p => long.Parse(p.Id)).DefaultIfEmpty(0).Max() + 1,
            };
        }

        public User Find(string name) => Accounts.Find(a => a.Account == name);

        public Tryout TrialOf(string name) =>
            Accounts.SelectMany(a => a.Guests).Select(g => g.TryoutItem).FirstOrDefault(t => t != null && t.TryoutName == name);

        public static bool Active(Tryout t) =>
            t != null && t.TryoutState == "1" && t.TryoutEndtime > DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public string NewTrialName()
        {
            var used = Accounts.Select(a => a.Account).Where(n => Regex.IsMatch(n, "^T[0-9]{6}$")).Select(n => int.Parse(n[1..]));
            return "T" + (Math.Max(100000, used.DefaultIfEmpty(0).Max()) + 1);
        }
    }

    class Seed
    {
        public List<User> Accounts { get; set; } = new();
        public JsonObject Catalogue { get; set; }
    }

    class User
    {
        public string Account { get; set; }
        public string Password { get; set; }
        public int IsTryout { get; set; }
        public string PanoramaCount { get; set; }
        public long ExpireTime { get; set; }
        public List<string> Favorite { get; set; } = new();
        public List<Guest> Guests { get; set; } = new();
        public List<Panorama> Panoramas { get; set; } = new();
    }

    class Guest
    {
        public string GuestId { get; set; }
        public string GuestName { get; set; }
        public string GuestMobile { get; set; }
        public string GuestSex { get; set; }
        public long GuestAddtime { get; set; }
        [JsonPropertyName("tryoutItem")] public Tryout TryoutItem { get; set; }
    }

    class Tryout
    {
        public string TryoutId { get; set; }
        public string TryoutName { get; set; }
        public string TryoutState { get; set; }
        public long TryoutEndtime { get; set; }
    }

    class Panorama
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public long AddTime { get; set; }
        public string Thumb { get; set; }
        public string Image { get; set; }
        public string RoomSceneId { get; set; }
        public string RoomTypeId { get; set; }
        public string StyleId { get; set; }
        public int IsVr { get; set; }
        public List<string> GoodsCommonids { get; set; } = new();
        public List<string> SeamIds { get; set; } = new();
    }
}
