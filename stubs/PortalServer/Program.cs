// Stand-in for the portal server, identity server, OSS object store and report host that the
// CyleVia Portal app talks to. One ASP.NET Core process serves all four over plain HTTP:
//   identity   /account/signin-key, /connect/token (= /account/loginapp), /connect/authorize, ...
//   portal API /api/v1/...                      (Api.cs, Inspections.cs)
//   report host /report/ajax/api.ashx           (Inspections.cs)
//   OSS store  /portal-files/{key}              (Oss.cs; path-style bucket "portal-files")
// State lives in memory (Store.cs), seeded from the JSON files in data/ beside the assembly.
// Start: dotnet run -- --urls http://127.0.0.1:5243   (that URL is also the default)
// In-process: var app = await PortalServerApp.StartAsync("http://127.0.0.1:5243"); ... await app.StopAsync();
using System.Globalization;
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace PortalServer;

public static class PortalServerApp
{
    public const string DefaultUrl = "http://127.0.0.1:5243";

    public static Task Main(string[] args) => Build(args).RunAsync();

    /// <summary>Builds the server; url (or --urls in args) picks the address, default 127.0.0.1:5243.</summary>
    public static WebApplication Build(string[] args, string? url = null)
    {
        var dir = Path.GetDirectoryName(typeof(PortalServerApp).Assembly.Location)!;
        var b = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = dir });
        if (url != null || b.Configuration["urls"] == null) b.WebHost.UseUrls(url ?? DefaultUrl);
        b.Logging.SetMinimumLevel(LogLevel.Warning);
        var store = new Store(Path.Combine(dir, "data"));
        b.Services.AddSingleton(store);
        var app = b.Build();
        var gate = new SemaphoreSlim(1); // one request at a time keeps the in-memory store consistent
        app.Use(async (c, next) => { await gate.WaitAsync(); try { await next(); } finally { gate.Release(); } });
        Api.Map(app, store);
        Inspections.Map(app, store);
        Oss.Map(app, store);
        return app;
    }

    /// <summary>Builds and starts the server; stop it with StopAsync/DisposeAsync.</summary>
    public static async Task<WebApplication> StartAsync(string url = DefaultUrl)
    {
        var app = Build([], url);
        await app.StartAsync();
        return app;
    }
}

/// <summary>JSON and envelope helpers shared by the route files.</summary>
public static class J
{
    public static readonly JsonNodeOptions CI = new() { PropertyNameCaseInsensitive = true };

    public static async Task<JsonObject> Body(HttpRequest r)
    {
        try { return await JsonNode.ParseAsync(r.Body, CI) as JsonObject ?? new JsonObject(CI); }
        catch (JsonException) { return new JsonObject(CI); }
    }

    public static string S(this JsonNode? o, string k) =>
        o?[k] is JsonValue v ? (v.TryGetValue<string>(out var x) ? x : v.ToJsonString().Trim('"')) : "";
    public static int I(this JsonNode? o, string k, int d = 0) => int.TryParse(o.S(k), out var x) ? x : d;
    public static Guid? G(this JsonNode? o, string k) => Guid.TryParse(o.S(k), out var g) ? g : null;
    public static long? L(this JsonNode? o, string k) => long.TryParse(o.S(k), out var x) ? x : null;
    /// <summary>A date as the client wrote it (wall clock; any zone offset is dropped).</summary>
    public static DateTime? D(this JsonNode? o, string k) =>
        DateTimeOffset.TryParse(o.S(k), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var d) ? d.DateTime : null;
    public static JsonArray A(this JsonNode? o, string k) => o?[k] as JsonArray ?? [];
    public static bool Has(this string? s, string part) => s?.Contains(part, StringComparison.OrdinalIgnoreCase) == true;
    public static bool Is(this string? a, string? b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    /// <summary>Wall-clock time of the portal (UTC+8), unzoned like the real server's dates.</summary>
    public static DateTime Now => DateTime.SpecifyKind(DateTime.UtcNow.AddHours(8), DateTimeKind.Unspecified);
    public static string Base(HttpRequest r) => $"{r.Scheme}://{r.Host}";

    public static IResult Ok(object? data, string msg = "") =>
        Results.Json(new { ok = true, msg, code = "", errorLevel = 0, data });
    public static IResult Fail(string msg, int level = 0, object? data = null, string code = "") =>
        Results.Json(new { ok = false, msg, code, errorLevel = level, data });
    public static IResult Page(int index, int size, IEnumerable<JsonNode> rows)
    {
        var all = rows.ToList();
        if (index < 1) index = 1;
        if (size < 1) size = 10;
        return Ok(new { page = index, count = all.Count, result = all.Skip((index - 1) * size).Take(size).ToList() });
    }
    public static bool IsEmail(string s) => System.Text.RegularExpressions.Regex.IsMatch(s ?? "", @"^[^@\s;,]+@[^@\s;,]+\.[^@\s;,]+$");
}

/// <summary>Real PNG and PDF bytes for captchas, staff photos and report PDFs.</summary>
public static class Media
{
    static readonly int[] Digits = [0x7B6F, 0x2C97, 0x73E7, 0x73CF, 0x5BC9, 0x79CF, 0x79EF, 0x7249, 0x7BEF, 0x7BCF];
    static readonly uint[] Crc = Enumerable.Range(0, 256).Select(n =>
    { uint c = (uint)n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; return c; }).ToArray();

    /// <summary>RGB PNG: ink(x,y) picks fg, else bg.</summary>
    public static byte[] Png(int w, int h, Func<int, int, bool> ink, int fg, int bg)
    {
        var raw = new MemoryStream();
        for (int y = 0; y < h; y++)
        {
            raw.WriteByte(0);
            for (int x = 0; x < w; x++) { int c = ink(x, y) ? fg : bg; raw.Write([(byte)(c >> 16), (byte)(c >> 8), (byte)c]); }
        }
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
        var png = new MemoryStream();
        png.Write([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]);
        void Chunk(string type, byte[] data)
        {
            var t = Encoding.ASCII.GetBytes(type);
            png.Write(BE((uint)data.Length));
            png.Write(t); png.Write(data);
            uint c = 0xFFFFFFFF;
            foreach (var b in t.Concat(data)) c = Crc[(c ^ b) & 0xFF] ^ (c >> 8);
            png.Write(BE(c ^ 0xFFFFFFFF));
        }
        Chunk("IHDR", [.. BE((uint)w), .. BE((uint)h), 8, 2, 0, 0, 0]);
        Chunk("IDAT", z.ToArray());
        Chunk("IEND", []);
        return png.ToArray();
    }
    static byte[] BE(uint v) => [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v];

    /// <summary>Captcha image of the digits in code, drawn from a 3x5 font with noise dots.</summary>
    public static byte[] Captcha(string code)
    {
        const int s = 6, w = 24 * 4 + 12, h = 5 * s + 14;
        var rnd = new Random(code.GetHashCode());
        var shift = code.Select(_ => rnd.Next(0, 8)).ToArray();
        var noise = new HashSet<int>(Enumerable.Range(0, 120).Select(_ => rnd.Next(w * h)));
        return Png(w, h, (x, y) =>
        {
            if (noise.Contains(y * w + x)) return true;
            int i = (x - 6) / 24, cx = (x - 6) % 24 / s, cy = (y - 3 - (i is >= 0 and < 4 ? shift[i] : 0)) / s;
            if (x < 6 || i >= code.Length || cx > 2 || cy is < 0 or > 4 || y - 3 - shift[i] < 0) return false;
            return (Digits[code[i] - '0'] >> (14 - cy * 3 - cx) & 1) == 1;
        }, 0x1F3A93, 0xF2F2F2);
    }

    /// <summary>One-page PDF with a title and text lines (Helvetica, Latin-1).</summary>
    public static byte[] Pdf(string title, IEnumerable<string> lines)
    {
        static string Esc(string t) =>
            new string(t.Select(ch => ch > 255 ? '?' : ch).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        var text = new StringBuilder($"BT /F1 18 Tf 50 780 Td ({Esc(title)}) Tj /F1 11 Tf 0 -30 Td");
        foreach (var l in lines) text.Append($" ({Esc(l)}) Tj 0 -17 Td");
        text.Append(" ET");
        var objs = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
            $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
        };
        var sb = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objs.Length; i++) { offsets.Add(sb.Length); sb.Append($"{i + 1} 0 obj\n{objs[i]}\nendobj\n"); }
        int xref = sb.Length;
        sb.Append($"xref\n0 {objs.Length + 1}\n0000000000 65535 f \n");
        foreach (var o in offsets) sb.Append($"{o:D10} 00000 n \n");
        sb.Append($"trailer\n<< /Size {objs.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(sb.ToString());
    }
}
