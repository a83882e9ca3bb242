// Stand-in for the portal server's database and the identity server's key material: an
// in-memory store seeded from data/*.json, plus the RSA sign-in key and the JWT signing key.
using System.Buffers.Text;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace PortalServer;

public sealed class Store
{
    public const string Bucket = "portal-files", ClientId = "portal.app", ClientSecret = "portal.app.secret";
    public const int TokenLifetime = 24 * 3600, StsLifetime = 3600;

    public readonly List<JsonObject> Countries, Locations, Dict, ServiceTypes, Staff;
    public readonly List<JsonObject> Accounts, Factories, Inspections, OrderItems = [], Attachments = [], Reports = [], Logs = [];
    public readonly JsonObject DefaultUserSetting;
    /// <summary>Mails the portal would send: forgotten password, contact us, decisions, account deletion.</summary>
    public readonly List<(string To, string Subject, string Body)> Outbox = [];
    public readonly List<JsonObject> ErrorLogs = [];
    public readonly Dictionary<string, string> Captchas = [];               // session cookie -> code
    public readonly Dictionary<string, int> ForgotTries = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, (JsonObject Acc, DateTime Exp)> Codes = [], RefreshTokens = [];
    public readonly Dictionary<string, (string ReportId, string Timestamp)> ReportAuth = [];
    public readonly Dictionary<string, (string Secret, string Token, DateTime Exp)> Sts = [];
    public readonly Dictionary<string, (byte[] Data, string ETag, DateTime Modified)> Objects = [];
    public readonly Dictionary<string, (string Key, SortedDictionary<int, (byte[] Data, string ETag)> Parts)> Uploads = [];
    public readonly RSA Rsa = RSA.Create(2048);
    readonly byte[] jwtKey = RandomNumberGenerator.GetBytes(32);
    int nextUserId = 10001, nextItemId = 1, nextNo = 1;

    public Store(string dir)
    {
        List<JsonObject> Load(string f) => JsonNode.Parse(File.ReadAllText(Path.Combine(dir, f)))!.AsArray().Select(n => n!.AsObject()).ToList();
        Countries = Load("countries.json"); Locations = Load("locations.json"); Dict = Load("dict-items.json");
        ServiceTypes = Load("service-types.json"); Staff = Load("staff.json");
        foreach (var l in Locations)
            l["fullLocationID"] = (l.I("parentID") > 0 ? l.S("parentID") + "|" : "") + l.S("locationID") + "|";
        var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "seed.json")))!;
        DefaultUserSetting = seed["defaultUserSetting"]!.AsObject();
        Accounts = seed.A("accounts").Select(n => n!.AsObject()).ToList();
        nextUserId = Accounts.Max(a => a.I("userId")) + 1;
        Factories = seed.A("factories").Select(n => n!.AsObject()).ToList();
        foreach (var f in Factories)
        {
            f["createdAt"] = J.Now; f["isDeleted"] = 0;
            foreach (var c in f.A("contacts")) { c!["contactId"] = Guid.NewGuid(); c["createdAt"] = J.Now; }
        }
        Inspections = [];
        foreach (var i in seed.A("inspections").Select(n => n!.AsObject()))
        {
            var id = i.S("id");
            var items = Take(i, "items").Select(it => AddItem(id, it!.AsObject())).ToList();
            i["orderNo"] ??= string.Join(", ", items.Select(x => x.S("orderNo")).Distinct());
            i["orderQty"] ??= items.Sum(x => x.I("qty"));
            i["orderUnit"] ??= items.FirstOrDefault().S("units");
            foreach (var l in Take(i, "log")) Log(id, l![0]!.GetValue<int>(), l[2]!.GetValue<string>(), DateTime.Parse(l[1]!.GetValue<string>()));
            foreach (var r in Take(i, "reports")) { r!["inspectionId"] = id; Reports.Add(r.AsObject()); }
            Derive(i, Factory(i.S("factoryId")));
            Inspections.Add(i);
        }
        nextNo = Inspections.Count + 1;
    }

    static List<JsonNode?> Take(JsonObject o, string k) { var a = o.A(k).ToList(); o.Remove(k); return a.Select(n => n?.DeepClone()).ToList(); }

    // ---- lookups ----
    public JsonObject? Account(string name) => Accounts.FirstOrDefault(a => a.I("isDeleted") == 0 && (a.S("account").Is(name) || a.S("email").Is(name)));
    public JsonObject? Factory(string id) => Factories.FirstOrDefault(f => f.S("factoryID").Is(id));
    public JsonObject? Inspection(string id) => Inspections.FirstOrDefault(i => i.S("id").Is(id));
    public JsonObject? Country(int id) => Countries.FirstOrDefault(c => c.I("countryID") == id);
    public JsonObject? Location(int id) => Locations.FirstOrDefault(l => l.I("locationID") == id);
    public JsonObject? ServiceType(int id) => ServiceTypes.FirstOrDefault(t => t.I("id") == id);
    public JsonObject UserSetting(JsonObject acc) => (acc["userSetting"] as JsonObject ?? DefaultUserSetting).DeepClone().AsObject();

    public JsonObject NewAccount(string account, string email, string password, string name, string company, int countryId)
    {
        var id = nextUserId++;
        var a = new JsonObject
        {
            ["userId"] = id, ["account"] = account, ["email"] = email, ["password"] = password, ["contactName"] = name,
            ["gender"] = 0, ["countryId"] = countryId, ["country"] = Country(countryId).S("countryName_En"),
            ["companyId"] = Guid.NewGuid(), ["companyName"] = company, ["staffId"] = Staff[id % Staff.Count].I("staffId"), ["contacts"] = new JsonArray(),
        };
        Accounts.Add(a);
        return a;
    }

    public JsonObject AddItem(string inspectionId, JsonObject it)
    {
        it["itemId"] = nextItemId++; it["inspectionId"] = inspectionId; it["sortIndex"] = OrderItems.Count(o => o.S("inspectionId") == inspectionId) + 1;
        OrderItems.Add(it);
        return it;
    }

    public void Log(string inspectionId, int status, string text, DateTime? at = null) =>
        Logs.Add(new JsonObject { ["inspectionId"] = inspectionId, ["status"] = status, ["text"] = text, ["at"] = at ?? J.Now });

    public string NextBookingNo() => $"BK{J.Now:yyMMdd}{nextNo++:D4}";

    /// <summary>Recomputes the fields of a booking that come from other records (service type, status, factory).</summary>
    public void Derive(JsonObject i, JsonObject? f)
    {
        var st = ServiceType(i.I("serviceTypeId"));
        i["serviceTypeAbbr"] = st.S("abbr"); i["serviceTypeName"] = st.S("name");
        i["runningStatusName"] = StatusName(i.I("runningStatus"));
        if (f == null) return;
        var fo = FactoryOut(f);
        i["factoryId"] = f.S("factoryID"); i["factoryName"] = f.S("factoryName"); i["factoryName_En"] = f.S("factoryName_En");
        i["factoryCountryId"] = f.I("countryID"); i["factoryCountry"] = fo.S("countryName");
        i["factoryLocationId"] = fo.I("locationID"); i["factoryLocation"] = fo.S("locationName");
        i["factoryLocationFullId"] = fo["location"].S("fullLocationID");
        i["factoryAddress"] = f.S("address"); i["factoryAddress_En"] = f.S("address_En");
        var cs = fo.A("contacts").OrderBy(c => c.I("isPrimary") == 1 ? 0 : 1).ToList();
        foreach (var (c, sfx) in cs.Take(2).Zip(new[] { "", "2" }))
        {
            i["factoryContactName" + sfx] = c.S("englishName"); i["factoryEmail" + sfx] = c.S("email");
            i["factoryTel" + sfx] = c.S("tel"); i["factoryMobile" + sfx] = c.S("mobile");
        }
    }

    public static string StatusName(int rs) => rs switch
    {
        0 => "Draft", 10000 => "Awaiting confirmation", 10400 => "Booking confirmed", 10401 => "Scheduling",
        10403 => "Inspecting", 10404 => "Report review", 10405 => "Report sending", 10499 => "Completed", _ => "Processing",
    };

    /// <summary>A vendor as the app's Factory model reads it.</summary>
    public JsonObject FactoryOut(JsonObject f)
    {
        var loc = Location(f.I("city")) ?? Location(f.I("province"));
        var o = new JsonObject
        {
            ["factoryID"] = f.S("factoryID"), ["factoryName"] = f.S("factoryName"), ["factoryName_En"] = f.S("factoryName_En"),
            ["countryID"] = f.I("countryID"), ["countryName"] = Country(f.I("countryID")).S("countryName_En"),
            ["locationID"] = loc.I("locationID"), ["locationName"] = loc.S("locationName_En"),
            ["location"] = new JsonObject { ["locationID"] = loc.I("locationID"), ["locationName_En"] = loc.S("locationName_En"), ["fullLocationID"] = loc?.S("fullLocationID") },
            ["fullLocationID"] = loc?.S("fullLocationID"), ["address"] = f.S("address"), ["address_En"] = f.S("address_En"),
            ["website"] = f.S("website"), ["canEdit"] = true, ["isDeleted"] = f.I("isDeleted"), ["createdAt"] = f["createdAt"]?.DeepClone(),
            ["contacts"] = new JsonArray(f.A("contacts").Select(c => (JsonNode)new JsonObject
            {
                ["contactId"] = c.S("contactId"), ["userId"] = 0, ["customerTypeId"] = 77, ["customerId"] = f.S("factoryID"),
                ["isPrimary"] = c.I("isPrimary"), ["chineseName"] = "", ["englishName"] = c.S("englishName"), ["gender"] = 0,
                ["tel"] = c.S("tel"), ["mobile"] = c.S("mobile"), ["fax"] = "", ["email"] = c.S("email"), ["createdAt"] = c?["createdAt"]?.DeepClone(),
            }).ToArray()),
        };
        return o;
    }

    // ---- identity ----
    static string B64(byte[] b) => Base64Url.EncodeToString(b);
    static byte[] U(string s) => Encoding.UTF8.GetBytes(s);

    public string Jwt(JsonObject a, string issuer)
    {
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var payload = new JsonObject
        {
            ["iss"] = issuer, ["aud"] = ClientId, ["sub"] = a.S("userId"), ["account"] = a.S("account"), ["name"] = a.S("contactName"),
            ["email"] = a.S("email"), ["iat"] = now, ["nbf"] = now, ["exp"] = now + TokenLifetime,
        };
        var hp = B64(U("{\"alg\":\"HS256\",\"typ\":\"JWT\"}")) + "." + B64(U(payload.ToJsonString()));
        return hp + "." + B64(HMACSHA256.HashData(jwtKey, U(hp)));
    }

    /// <summary>The live account a bearer token names, or null when it is missing, forged, expired or the account is gone.</summary>
    public JsonObject? FromJwt(string? jwt)
    {
        var p = (jwt ?? "").Split('.');
        if (p.Length != 3) return null;
        try
        {
            if (!CryptographicOperations.FixedTimeEquals(Base64Url.DecodeFromChars(p[2]), HMACSHA256.HashData(jwtKey, U(p[0] + "." + p[1])))) return null;
            var claims = JsonNode.Parse(Base64Url.DecodeFromChars(p[1]));
            if (claims.I("exp") < DateTimeOffset.UtcNow.ToUnixTimeSeconds()) return null;
            return Accounts.FirstOrDefault(a => a.S("userId") == claims.S("sub") && a.I("isDeleted") == 0);
        }
        catch (FormatException) { return null; }
    }

    /// <summary>The signed-in account of this request (Authorization: Bearer &lt;jwt&gt;), cached per request.</summary>
    public JsonObject? Me(HttpContext c)
    {
        if (c.Items.TryGetValue("me", out var m)) return m as JsonObject;
        var h = c.Request.Headers.Authorization.ToString();
        var me = h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? FromJwt(h[7..].Trim()) : null;
        c.Items["me"] = me;
        return me;
    }

    public static bool GuestSign(long? ticks, string? sign)
    {
        if (ticks == null || string.IsNullOrEmpty(sign)) return false;
        var md5 = Convert.ToHexString(MD5.HashData(U(ticks + "GUEST_BOOKING_SIGN_KEY")));
        return md5.Is(sign) && Math.Abs(DateTime.UtcNow.AddHours(8).Ticks - ticks.Value) < TimeSpan.TicksPerDay;
    }

    public static string Token(int bytes = 16) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
}
