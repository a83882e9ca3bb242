// Stand-in for the identity server (RSA sign-in key, token, authorize form) and the portal API's
// users, staff, vendors (factories) and system data (countries, locations, dictionary items).
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using static PortalServer.J;

namespace PortalServer;

/// <summary>
/// Maps sign-in and portal routes onto an in-memory Store, and Protected wraps a route group with a
/// filter that answers a 401 JSON body whenever Store.Me finds no account for the request. Handlers
/// read the request body with Body, write fields on the JsonObject records the store returns, and
/// answer through Ok, Fail or Page. Token takes client credentials from the form or a Basic header,
/// then finds the account from a one-use authorization code, a one-use refresh token, or an
/// RSA-encrypted password, and issues a JWT with a fresh 30-day refresh token, while the authorize
/// form stores codes that expire after five minutes. SaveFactory checks and creates or updates a
/// vendor, then re-derives the draft bookings that point to it. Accounts and vendors are deleted by
/// setting isDeleted.
/// </summary>
public static class Api
{
    /// <summary>Route group whose endpoints answer 401 without a valid bearer token.</summary>
    public static RouteGroupBuilder Protected(WebApplication app, Store s, string prefix) =>
        app.MapGroup(prefix).AddEndpointFilter(async (c, next) => s.Me(c.HttpContext) is null
            ? Results.Json(new { ok = false, msg = "Unauthorized", code = "401UnAuthenticated", errorLevel = 0 }, statusCode: 401)
            : await next(c));

    public static void Map(WebApplication app, Store s)
    {
        MapIdentity(app, s);
        var api = app.MapGroup("/api/v1");
        var p = Protected(app, s, "/api/v1");

        // ---- users ----
        p.MapGet("/users/mine", (HttpContext c) =>
        {
            var a = s.Me(c)!;
            return Ok(new
            {
                userId = a.I("userId"), account = a.S("account"), contactName = a.S("contactName"), email = a.S("email"),
                secondaryEmail = a.S("secondaryEmail"), mobile = a.S("mobile"), tel = a.S("tel"), fax = a.S("fax"),
                website = a.S("website"), gender = a.I("gender"), address = a.S("address"), country = a.S("country"),
                company = new { companyId = a.S("companyId"), companyName = a.S("companyName") },
            });
        });
        p.MapPost("/users/change-password-v2", async (HttpContext c) =>
        {
            var b = await Body(c.Request); var a = s.Me(c)!;
            if (a.S("password") != b.S("oldPwd")) return Fail("The current password is incorrect.");
            if (b.S("newPwd").Length < 6) return Fail("The new password must have at least 6 characters.");
            if (b.S("newPwd") == b.S("oldPwd")) return Fail("The new password must differ from the current one.");
            a["password"] = b.S("newPwd");
            return Ok("", "Your password has been changed.");
        });
        p.MapPost("/users", async (HttpContext c) =>
        {
            var b = await Body(c.Request); var a = s.Me(c)!;
            var email = b.S("Email").Trim();
            if (b.S("ContactName").Trim() == "") return Fail("Please enter your name.");
            if (!IsEmail(email)) return Fail("Please enter a valid e-mail address.");
            if (s.Accounts.Any(o => o != a && o.I("isDeleted") == 0 && o.S("email").Is(email))) return Fail("This e-mail is used by another account.");
            if (b.S("SecondaryEmail") != "" && !IsEmail(b.S("SecondaryEmail"))) return Fail("Please enter a valid secondary e-mail address.");
            foreach (var k in new[] { "contactName", "secondaryEmail", "mobile", "tel", "fax", "website", "companyName" })
                if (b[k] != null) a[k] = b.S(k).Trim();
            a["email"] = email;
            if (b.I("Gender", -1) >= 0) a["gender"] = b.I("Gender");
            return Ok("", "Your profile has been saved.");
        });
        api.MapPost("/users/register-v2", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            string email = b.S("Email").Trim(), account = b.S("Account").Trim(), pwd = b.S("Password");
            if (b.S("ContactName").Trim() == "" || b.S("CompanyName").Trim() == "") return Fail("Please enter your name and company.");
            if (!IsEmail(email)) return Fail("Please enter a valid e-mail address.");
            if (account.Length < 4) account = email;
            if (pwd.Length < 6) return Fail("The password must have at least 6 characters.");
            if (s.Account(email) != null) return Fail("This e-mail is already registered. Please sign in or reset your password.", 2);
            if (s.Account(account) != null) return Fail("This user name is taken, please try again.", 1);
            var a = s.NewAccount(account, email, pwd, (b.S("ContactName") + " " + b.S("LastName")).Trim(), b.S("CompanyName").Trim(), b.I("CountryId", -1));
            foreach (var k in new[] { "tel", "website" }) a[k] = b.S(k);
            if (a.S("country") == "") a["country"] = b.S("CountryName");
            return Ok("", $"Registration succeeded. You can sign in as {account} now.");
        });
        api.MapGet("/users/verify-code", (HttpContext c) =>
        {
            var sid = c.Request.Cookies["captcha_sid"];
            if (string.IsNullOrEmpty(sid)) c.Response.Cookies.Append("captcha_sid", sid = Store.Token(), new CookieOptions { HttpOnly = true, Path = "/" });
            var code = RandomNumberGenerator.GetInt32(10000).ToString("D4");
            s.Captchas[sid] = code;
            return Ok(Media.Captcha(code));
        });
        api.MapPost("/users/forgot-password", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            var email = b.S("Email").Trim();
            var tries = s.ForgotTries.GetValueOrDefault(email);
            if (tries > 5) return Fail("Too many attempts. Please contact us.", 0, new { tryCount = tries });
            var sid = c.Request.Cookies["captcha_sid"] ?? "";
            var ok = s.Captchas.Remove(sid, out var code) && code == b.S("VerifyCode").Trim();
            var acc = s.Account(email);
            if (!ok || acc == null || !acc.S("email").Is(email))
            {
                s.ForgotTries[email] = ++tries;
                return Fail(ok ? "No account is registered with this e-mail." : "The verification code is incorrect.", 0, new { tryCount = tries });
            }
            s.ForgotTries.Remove(email);
            acc["password"] = Store.Token(5);
            s.Outbox.Add((email, "Your new password", $"Dear {acc.S("contactName")},\nyour new password is {acc.S("password")}\nUser name: {acc.S("account")}"));
            return Ok(new { tryCount = 0 }, "A new password has been sent to your e-mail.");
        });
        api.MapGet("/users/welcome-img", () => Ok(Array.Empty<object>()));
        p.MapGet("/users/user-setting", (HttpContext c) => Ok(s.UserSetting(s.Me(c)!)));
        p.MapGet("/users/user-contact-list", (HttpContext c) => Ok(s.Me(c)!.A("contacts")));
        p.MapPost("/users/make-user-contact", async (HttpContext c) =>
        {
            var email = (await Body(c.Request)).S("Email").Trim(); var list = s.Me(c)!.A("contacts");
            if (!IsEmail(email)) return Fail("Please enter a valid e-mail address.");
            if (list.Any(x => x.S("email").Is(email))) return Fail("This e-mail is already in the list.");
            var id = Guid.NewGuid().ToString();
            list.Add(new JsonObject { ["contactID"] = id, ["email"] = email });
            return Ok(id, "Added.");
        });
        p.MapDelete("/users/{contactId}", (HttpContext c, string contactId) =>
        {
            var list = s.Me(c)!.A("contacts"); var x = list.FirstOrDefault(x => x.S("contactID").Is(contactId));
            if (x == null) return Fail("The e-mail was not found.");
            list.Remove(x);
            return Ok("", "Deleted.");
        });
        p.MapPost("/users/delete-account", async (HttpContext c) =>
        {
            var b = await Body(c.Request); var a = s.Me(c)!;
            a["isDeleted"] = 1; a["deleteRemarks"] = b.S("Remarks");
            s.Outbox.Add((StaffOf(s, a).S("email"), $"Account deleted: {a.S("account")}", b.S("Remarks")));
            return Ok("", "Your request has been submitted. Your account has been deleted.");
        });
        p.MapGet("/staff/my-cs", (HttpContext c) =>
        {
            var st = StaffOf(s, s.Me(c)!);
            return Ok(new { staffId = st.I("staffId"), englishName = st.S("englishName"), chineseName = st.S("chineseName"), email = st.S("email"), tel = st.S("tel"), photo = $"{Base(c.Request)}/files/staff/{st.S("staffId")}.png" });
        });
        app.MapGet("/files/staff/{id:int}.png", (int id) =>
        {
            var st = s.Staff.FirstOrDefault(x => x.I("staffId") == id);
            if (st == null) return Results.NotFound();
            return Results.File(Media.Png(96, 96, (x, y) => (x - 48) * (x - 48) + (y - 40) * (y - 40) < 400 || (y > 66 && Math.Abs(x - 48) < y - 40),
                Convert.ToInt32(st.S("color"), 16), 0xFFFFFF), "image/png");
        });

        // ---- vendors ----
        IEnumerable<JsonObject> Mine(HttpContext c) => s.Factories.Where(f => f.S("companyId") == s.Me(c).S("companyId"));
        p.MapGet("/factories", (HttpContext c) => Ok(Mine(c).Where(f => f.I("isDeleted") == 0)
            .Select(f => new { factoryID = f.S("factoryID"), factoryNameEn = f.S("factoryName_En"), factoryName = f.S("factoryName") })));
        p.MapPost("/factories/{index:int}/{size:int}", async (HttpContext c, int index, int size) =>
        {
            var kw = (await Body(c.Request)).S("KeyWord").Trim();
            return Page(index, size, Mine(c).Where(f => f.I("isDeleted") == 0).Reverse()
                .Where(f => kw == "" || new[] { "factoryName", "factoryName_En", "address", "address_En" }.Any(k => f.S(k).Has(kw)))
                .Select(s.FactoryOut));
        });
        p.MapGet("/factories/{id:guid}", (HttpContext c, Guid id) =>
            Mine(c).FirstOrDefault(f => f.S("factoryID").Is(id.ToString())) is { } f ? Ok(s.FactoryOut(f)) : Fail("The vendor was not found."));
        p.MapPost("/factories", async (HttpContext c) =>
        {
            var (f, err) = SaveFactory(s, await Body(c.Request), s.Me(c).S("companyId"));
            return err != null ? Fail(err) : Ok(f!.S("factoryID"), "Saved successfully.");
        });
        p.MapDelete("/factories/{id:guid}", (HttpContext c, Guid id) =>
        {
            var f = Mine(c).FirstOrDefault(f => f.S("factoryID").Is(id.ToString()) && f.I("isDeleted") == 0);
            if (f == null) return Fail("The vendor was not found.");
            f["isDeleted"] = 1;
            return Ok("", "Deleted successfully.");
        });

        // ---- system data ----
        api.MapGet("/countries", (int? isValid, string? orderBy) => Ok(s.Countries
            .Where(c => isValid is not (0 or 1) || c.I("isValid") == isValid)
            .OrderBy(c => orderBy.Has("name") ? 0 : c.I("sortIndex")).ThenBy(c => orderBy.Has("name") ? c.S("countryName_En") : "")));
        api.MapGet("/locations/{id:int}", (int id) => s.Location(id) is { } l ? Ok(l) : Fail("The location was not found."));
        api.MapGet("/locations", (int? parentId, int? countryId, int? locationLevel) => Ok(s.Locations.Where(l =>
            (parentId is null or -1 || l.I("parentID") == parentId) && (countryId is null or -1 || l.I("countryID") == countryId) &&
            (locationLevel is null or -1 || l.I("locationLevel") == locationLevel)).OrderBy(l => l.S("locationName_En"))));
        api.MapPost("/locations/{index:int}/{size:int}", async (HttpContext c, int index, int size) =>
        {
            var b = await Body(c.Request); var kw = b.S("KeyWord");
            return Page(index, size, s.Locations.Where(l => (b.I("CountryId", -1) == -1 || l.I("countryID") == b.I("CountryId")) &&
                (b.I("ParentId", -1) == -1 || l.I("parentID") == b.I("ParentId")) && (kw == "" || l.S("locationName_En").Has(kw) || l.S("locationName").Has(kw))));
        });
        p.MapPost("/feedbacks/contact-us", async (HttpContext c) =>
        {
            var text = (await Body(c.Request)).S("Remarks").Trim(); var a = s.Me(c)!;
            if (text == "") return Fail("Please enter your message.");
            s.Outbox.Add((StaffOf(s, a).S("email"), $"Message from {a.S("contactName")} ({a.S("email")})", text));
            return Ok("", "Thank you, your message has been sent.");
        });
        api.MapGet("/dict-items/insp-levels", () => Ok(s.Dict.Where(d => d.I("dictTypeID") == 8).OrderBy(d => d.I("sortIndex"))));
        api.MapGet("/dict-items/aql", () => Ok(s.Dict.Where(d => d.I("dictTypeID") is 9 or 10 or 11).OrderBy(d => d.I("dictTypeID")).ThenBy(d => d.I("sortIndex"))));
        api.MapPost("/log/error", async (HttpContext c) => { s.ErrorLogs.Add(await Body(c.Request)); return Ok(""); });
    }

    static JsonObject StaffOf(Store s, JsonObject a) => s.Staff.FirstOrDefault(x => x.I("staffId") == a.I("staffId")) ?? s.Staff[0];

    /// <summary>Creates or updates a vendor from a SetInspFactoryInput body.</summary>
    public static (JsonObject? F, string? Err) SaveFactory(Store s, JsonNode b, string companyId)
    {
        string name = b.S("FactoryName").Trim(), nameEn = b.S("FactoryNameEn").Trim();
        if (name == "" && nameEn == "") return (null, "Please enter the vendor name.");
        if (s.Country(b.I("CountryId", -1)) == null) return (null, "Please select the vendor's country.");
        if (b.S("Address").Trim() == "") return (null, "Please enter the vendor's address.");
        var contacts = b.A("Contacts").Where(x => x.S("ContactName").Trim() != "").ToList();
        if (contacts.Count == 0) return (null, "Please enter at least one contact.");
        if (contacts.FirstOrDefault(x => x.S("Email") != "" && !IsEmail(x.S("Email"))) is { } bad) return (null, $"The e-mail {bad.S("Email")} is not valid.");
        var id = b.G("FactoryId");
        var f = id is { } g && g != Guid.Empty ? s.Factory(g.ToString()) : null;
        if (id is { } g2 && g2 != Guid.Empty && (f == null || f.S("companyId") != companyId)) return (null, "The vendor was not found.");
        if (f == null) { f = new JsonObject { ["factoryID"] = Guid.NewGuid().ToString(), ["companyId"] = companyId, ["createdAt"] = J.Now, ["isDeleted"] = 0 }; s.Factories.Add(f); }
        f["factoryName"] = name == "" ? nameEn : name; f["factoryName_En"] = nameEn == "" ? name : nameEn;
        f["countryID"] = b.I("CountryId"); f["province"] = b.I("Province", -1); f["city"] = b.I("City", -1);
        f["address"] = b.S("Address").Trim(); f["address_En"] = b.S("Address").Trim(); f["website"] = b.S("Website");
        var old = f.A("contacts").ToList();
        f["contacts"] = new JsonArray(contacts.Select((x, n) => (JsonNode)new JsonObject
        {
            ["contactId"] = x.G("ContactId") is { } cid && cid != Guid.Empty ? cid.ToString() : Guid.NewGuid().ToString(),
            ["englishName"] = x.S("ContactName").Trim(), ["tel"] = x.S("Tel"), ["mobile"] = x.S("Mobile"), ["email"] = x.S("Email"),
            ["isPrimary"] = contacts.Any(y => y.I("IsPrimary") == 1) ? x.I("IsPrimary") : n == 0 ? 1 : 0,
            ["createdAt"] = old.FirstOrDefault(o => o.S("contactId").Is(x.S("ContactId")))?["createdAt"]?.DeepClone() ?? J.Now,
        }).ToArray());
        f["updatedAt"] = J.Now;
        foreach (var i in s.Inspections.Where(i => i.S("factoryId").Is(f.S("factoryID")) && i.I("runningStatus") == 0)) s.Derive(i, f);
        return (f, null);
    }

    // ---- identity ----
    static void MapIdentity(WebApplication app, Store s)
    {
        app.MapGet("/account/signin-key", () => Results.Json(new { ok = true, msg = s.Rsa.ExportSubjectPublicKeyInfoPem(), code = "", errorLevel = 0, data = (object?)null }));
        app.MapPost("/connect/token", (Delegate)((HttpContext c) => Token(c, s)));
        app.MapPost("/account/loginapp", (Delegate)((HttpContext c) => Token(c, s)));
        app.MapGet("/connect/authorize", (HttpContext c) => LoginForm(c.Request.Query["redirect_uri"], c.Request.Query["state"], c.Request.Query["client_id"], ""));
        app.MapPost("/connect/authorize", async (HttpContext c) =>
        {
            var f = await c.Request.ReadFormAsync();
            string redirect = f["redirect_uri"].ToString() is { Length: > 0 } r ? r : Base(c.Request) + "/signin-callback";
            var acc = s.Account(f["username"].ToString().Trim());
            if (acc == null || acc.S("password") != f["password"]) return LoginForm(redirect, f["state"], f["client_id"], "The user name or password is incorrect.");
            var code = Store.Token();
            s.Codes[code] = (acc, DateTime.UtcNow.AddMinutes(5));
            return Results.Redirect($"{redirect}{(redirect.Contains('?') ? '&' : '?')}code={code}&state={Uri.EscapeDataString(f["state"].ToString())}");
        });
        app.MapGet("/connect/userinfo", (HttpContext c) => s.Me(c) is { } a
            ? Results.Json(new { sub = a.S("userId"), account = a.S("account"), name = a.S("contactName"), email = a.S("email") })
            : Results.Json(new { error = "invalid_token" }, statusCode: 401));
        app.MapGet("/connect/endsession", (HttpContext c) =>
            Results.Redirect(c.Request.Query["post_logout_redirect_uri"].ToString() is { Length: > 0 } r ? r : Base(c.Request) + "/signout-callback"));
        app.MapGet("/signin-callback", () => Results.Content("<html><body><p>Signed in.</p></body></html>", "text/html"));
        app.MapGet("/signout-callback", () => Results.Content("<html><body><p>Signed out.</p></body></html>", "text/html"));
    }

    static IResult LoginForm(string? redirect, string? state, string? clientId, string error)
    {
        string E(string? v) => WebUtility.HtmlEncode(v ?? "");
        return Results.Content($"""
            <!DOCTYPE html><html><head><title>Sign in</title></head><body><h1>Sign in</h1><p style="color:red">{E(error)}</p>
            <form method="post" action="/connect/authorize">
            <input type="hidden" name="redirect_uri" value="{E(redirect)}"><input type="hidden" name="state" value="{E(state)}"><input type="hidden" name="client_id" value="{E(clientId)}">
            <label>User name or e-mail <input name="username"></label><br><label>Password <input name="password" type="password"></label><br>
            <button type="submit">Sign in</button></form></body></html>
            """, "text/html");
    }

    static async Task<IResult> Token(HttpContext c, Store s)
    {
        static IResult Err(string e, string d, int status = 400) => Results.Json(new { error = e, error_description = d }, statusCode: status);
        var f = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : FormCollection.Empty;
        string id = f["client_id"].ToString(), secret = f["client_secret"].ToString();
        var auth = c.Request.Headers.Authorization.ToString();
        if (auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
        {
            var pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth[6..].Trim())).Split(':', 2);
            (id, secret) = (WebUtility.UrlDecode(pair[0]), WebUtility.UrlDecode(pair.ElementAtOrDefault(1) ?? ""));
        }
        if (id != Store.ClientId || secret != Store.ClientSecret) return Err("invalid_client", "Unknown client.", 401);
        JsonObject? acc;
        var grant = f["grant_type"].ToString();
        if (grant == "authorization_code" || grant == "refresh_token")
        {
            var map = grant == "authorization_code" ? s.Codes : s.RefreshTokens;
            var key = f[grant == "authorization_code" ? "code" : "refresh_token"].ToString();
            if (!map.Remove(key, out var e) || e.Exp < DateTime.UtcNow || e.Acc.I("isDeleted") == 1)
                return Err("invalid_grant", grant == "authorization_code" ? "The code is invalid or expired." : "The refresh token is invalid.");
            acc = e.Acc;
        }
        else if (grant is "password" or "")
        {
            string user = (f["username"].FirstOrDefault() ?? f["userName"].FirstOrDefault() ?? f["account"].FirstOrDefault() ?? "").Trim(), pwd;
            try { pwd = Encoding.UTF8.GetString(s.Rsa.Decrypt(Convert.FromBase64String(f["password"].ToString().Replace(' ', '+')), RSAEncryptionPadding.Pkcs1)); }
            catch (Exception ex) when (ex is FormatException or CryptographicException) { return Err("invalid_grant", "The password could not be decrypted. Please try again."); }
            acc = s.Account(user);
            if (acc == null || acc.S("password") != pwd) return Err("invalid_grant", "The user name or password is incorrect.");
        }
        else return Err("unsupported_grant_type", $"Grant type '{grant}' is not supported.");
        var jwt = s.Jwt(acc, Base(c.Request));
        var refresh = Store.Token(24);
        s.RefreshTokens[refresh] = (acc, DateTime.UtcNow.AddDays(30));
        return Results.Json(new Dictionary<string, object>
        {
            ["access_token"] = jwt, ["refresh_token"] = refresh, ["token_type"] = "Bearer", ["expires_in"] = Store.TokenLifetime,
            ["scope"] = "openid profile portal.api offline_access", ["accessToken"] = jwt, ["refreshToken"] = refresh,
        });
    }
}
