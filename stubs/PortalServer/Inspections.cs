// Stand-in for the portal API's bookings (inspections), attachments, processing log, reports,
// decisions, STS credentials, and for the report host that builds report PDFs.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Xml.Linq;
using Microsoft.AspNetCore.StaticFiles;
using static PortalServer.J;

namespace PortalServer;

/// <summary>
/// Maps the booking, attachment, report and decision routes onto the same Store. Own admits a
/// booking only when its companyId matches the caller's and it is not deleted, and Report admits a
/// report only through Own on its inspection. Filter narrows the company's bookings by the body's
/// fields for the paged lists, with runningStatus 0 as a draft, 10499 as completed, and the Steps
/// table grouping statuses for the progress rows. Save creates or updates a draft, replaces its
/// order items, and on submit sets status 10000 and logs it, while OtherInfo builds the stored XML
/// and keeps an existing ClientConclusionDateTime. api-auth-string hands out a one-use key that the
/// report host's ajax route must use within 600 seconds to set pdfPath, which download-report-pdf
/// then renders, and guest routes check Store.GuestSign instead of a bearer token.
/// </summary>
public static class Inspections
{
    static readonly int[] Steps = [0, 10000, 10400, 10401, 10403, 10404, 10405, 10499];
    static readonly string[] AuditCols = ["LegalValidityWeight", "HumanResourceWeight", "BasInfoWeight", "ManProcessWeight", "ProductionWeight",
        "QualityControlWeight", "ResearchDevWeight", "MatWarManWeight", "OrderProReviewWeight", "RiskAnalysisWeight"];
    static readonly FileExtensionContentTypeProvider Types = new();

    static HashSet<string> Csv(string v) => v.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(x => x.ToLowerInvariant()).ToHashSet();

    public static void Map(WebApplication app, Store s)
    {
        var api = app.MapGroup("/api/v1");
        var p = Api.Protected(app, s, "/api/v1");
        JsonObject? Own(HttpContext c, string id) =>
            s.Inspection(id) is { } i && i.S("companyId") == s.Me(c).S("companyId") && i.I("isDeleted") == 0 ? i : null;
        JsonObject? Report(HttpContext c, string id) =>
            s.Reports.FirstOrDefault(r => r.S("reportId").Is(id)) is { } r && Own(c, r.S("inspectionId")) != null ? r : null;
        IEnumerable<JsonObject> Of(List<JsonObject> list, string inspectionId) => list.Where(x => x.S("inspectionId").Is(inspectionId) && x.I("isDeleted") == 0);
        string Url(HttpRequest r, JsonObject a) => $"{Base(r)}/files/{a.S("attachId")}";

        JsonNode ListItem(HttpRequest r, JsonObject i)
        {
            var pic = Of(s.Attachments, i.S("id")).FirstOrDefault(a => a.I("attachTypeId") == 1 && (Types.TryGetContentType("x" + a.S("fileType"), out var t) && t.StartsWith("image/")));
            return new JsonObject
            {
                ["inspectionID"] = i.S("id"), ["inspectionNo"] = i.S("no"), ["runningStatus"] = i.I("runningStatus"), ["productPic"] = pic.S("pathAndName"),
                ["productPicUrl"] = pic == null ? "" : Url(r, pic), ["productName"] = i.S("productName"), ["serviceTypeID"] = i.I("serviceTypeId"),
                ["serviceTypeAbbr"] = i.S("serviceTypeAbbr"), ["conclusion"] = i.S("conclusion"), ["orderNo"] = i.S("orderNo"), ["clientReference"] = i.S("ref"),
                ["isOldData"] = 0, ["factoryName_En"] = i.S("factoryName_En"), ["inspectionDate"] = i.D("inspectionDate"), ["misStartDate"] = i.D("misStartDate"),
                ["misEndDate"] = i.D("misEndDate"), ["clientConclusion"] = i.S("clientConclusion"), ["userID"] = i.I("userId"), ["parentUserID"] = 0,
                ["otherInfo"] = i.S("otherInfo"), ["fromSite"] = i.I("fromSite"), ["isCanceled"] = i.I("isCanceled"), ["isCompleted"] = i.I("isCompleted"), ["formType"] = i.I("formType", 1),
            };
        }

        IEnumerable<JsonObject> Filter(HttpContext c, JsonObject b)
        {
            var me = s.Me(c)!;
            var q = s.Inspections.Where(i => i.S("companyId") == me.S("companyId") && i.I("isDeleted") == 0);
            var sub = b.I("SubUserID", -100);
            if (sub is not (-100 or -1)) q = q.Where(i => i.I("userId") == (sub == 0 ? me.I("userId") : sub));
            var kw = b.S("KeyWord").Trim();
            if (kw != "") q = q.Where(i => new[] { "no", "ref", "productName", "orderNo", "factoryName", "factoryName_En" }.Any(k => i.S(k).Has(kw)));
            if (b.D("StartDate") is { } sd) q = q.Where(i => i.D("inspectionDate") >= sd.Date);
            if (b.D("EndDate") is { } ed) q = q.Where(i => i.D("inspectionDate") < ed.Date.AddDays(1));
            var types = Csv(b.S("ServiceTypeIds"));
            if (types.Count > 0) q = q.Where(i => types.Contains(i.S("serviceTypeId")));
            var concl = Csv(b.S("Conclusions"));
            if (concl.Count > 0) q = q.Where(i => concl.Contains(i.S("conclusion").ToLowerInvariant()));
            var cc = b.S("ClientConclusion");
            if (cc.Is("approved") || cc.Is("rejected")) q = q.Where(i => i.S("clientConclusion").Is(cc));
            if (b.G("Vendor") is { } v) q = q.Where(i => i.S("factoryId").Is(v.ToString()));
            var st = Csv(b.S("BookingStatus"));
            if (st.Count > 0) q = q.Where(i => i.I("runningStatus") is var rs &&
                (st.Contains("draft") && rs == 0 || st.Contains("open") && rs is > 0 and < 10499 || st.Contains("completed") && rs == 10499));
            return q;
        }

        // ---- bookings ----
        p.MapGet("/inspections/{id:guid}", (HttpContext c, Guid id) => Own(c, id.ToString()) is { } i ? Ok(i) : Fail("The booking was not found."));
        p.MapPost("/inspections/{index:int}/{size:int}", async (HttpContext c, int index, int size) =>
            Page(index, size, Filter(c, await Body(c.Request)).OrderByDescending(i => i.D("created")).Select(i => ListItem(c.Request, i))));
        p.MapPost("/reports/{index:int}/{size:int}", async (HttpContext c, int index, int size) =>
            Page(index, size, Filter(c, await Body(c.Request)).Where(i => i.I("runningStatus") > 10405 && Of(s.Reports, i.S("id")).Any())
                .OrderByDescending(i => i.D("misEndDate") ?? i.D("created")).Select(i => ListItem(c.Request, i))));
        p.MapPost("/inspections/old-page/{index:int}/{size:int}", async (HttpContext c, int index, int size) =>
        {
            var b = await Body(c.Request);
            var st = b.I("ServiceTypeId", -1);
            return Page(index, size, Filter(c, new JsonObject { ["KeyWord"] = b.S("KeyWord") }).Where(i => i.I("runningStatus") == 10499 && (st <= 0 || i.I("serviceTypeId") == st))
                .OrderByDescending(i => i.D("inspectionDate")).Select(i => ListItem(c.Request, i)));
        });
        p.MapGet("/inspections/{id:guid}/progresses", (HttpContext c, Guid id) =>
        {
            if (Own(c, id.ToString()) is not { } i) return Fail("The booking was not found.");
            var rs = i.I("runningStatus");
            var current = Steps.Last(x => x <= rs);
            var logs = Of(s.Logs, i.S("id")).OrderBy(l => l.D("at")).ToList();
            var rows = new List<JsonNode>();
            JsonObject Row(string title, string text, JsonObject? at, int status, int primary, int cur) => new()
            {
                ["title"] = title, ["description"] = text, ["date"] = at?.D("at")?.ToString("yyyy-MM-dd") ?? "", ["time"] = at?.D("at")?.ToString("HH:mm") ?? "",
                ["status"] = status, ["primary"] = primary, ["currStatus"] = cur, ["operation"] = "", ["qcPhotos"] = "", ["onsitePhotos"] = "",
                ["cocPhotos"] = "", ["draftRptPhotos"] = "", ["qcIDs"] = "",
            };
            foreach (var step in Steps)
            {
                var mine = step <= rs ? logs.Where(l => Steps.Last(x => x <= l.I("status")) == step).ToList() : [];
                rows.Add(Row(step == 0 ? "Booking created" : Store.StatusName(step), mine.FirstOrDefault().S("text"), mine.FirstOrDefault(), step <= rs ? 1 : 0, 1, step == current ? 1 : 0));
                rows.AddRange(mine.Skip(1).Select(l => Row(l.S("text"), l.S("text"), l, 1, 0, 0)));
            }
            return Ok(rows);
        });
        p.MapPost("/inspections", async (HttpContext c) =>
        {
            var b = await Body(c.Request); var me = s.Me(c)!;
            var f = b.G("FactoryId") is { } fid ? s.Factory(fid.ToString()) : null;
            if (b.G("FactoryId") != null && f?.S("companyId") != me.S("companyId")) return Fail("The vendor was not found.");
            return Save(s, b, me.S("companyId"), me.I("userId"), me.S("contactName"), f).Result;
        });
        api.MapPost("/inspections/save-guest", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            if (!Store.GuestSign(b.L("Timestamp"), b.S("Sign"))) return Fail("The request signature is invalid. Please reload the page.");
            var contacts = b.A("UserContact").Where(x => x.S("Email").Trim() != "").ToList();
            if (b.S("CompanyName").Trim() == "") return Fail("Please enter your company name.");
            if (contacts.Count == 0 || contacts.Any(x => !IsEmail(x.S("Email").Trim()))) return Fail("Please enter a valid e-mail address.");
            var old = s.Inspection(b.S("InspectionId"));
            if (old != null && old["guest"] == null) return Fail("The booking was not found.");
            var company = old?.S("companyId") ?? Guid.NewGuid().ToString();
            var (f, err) = b["Factory"] is JsonObject fb ? Api.SaveFactory(s, fb, company) : (null, "Please enter the vendor.");
            if (err != null) return Fail(err);
            var (res, i) = Save(s, b, company, 0, contacts[0].S("Name"), f);
            if (i != null)
            {
                i["guest"] = new JsonObject { ["companyName"] = b.S("CompanyName"), ["representatives"] = b.S("Representatives"), ["contacts"] = new JsonArray(contacts.Select(x => x!.DeepClone()).ToArray()) };
                i["fromSite"] = 2;
                if (i.I("runningStatus") == 10000) foreach (var x in contacts) s.Outbox.Add((x.S("Email"), $"Booking {i.S("no")} received", $"Dear {x.S("Name")},\nwe received your booking {i.S("no")} ({i.S("serviceTypeAbbr")}, {i.D("inspectionDate"):yyyy-MM-dd})."));
            }
            return res;
        });
        p.MapPost("/inspections/re-edit/{id:guid}/{status:int}", (HttpContext c, Guid id, int status) =>
        {
            if (Own(c, id.ToString()) is not { } i) return Fail("The booking was not found.");
            var rs = i.I("runningStatus");
            if (rs != status) return Fail("The booking status has changed, please refresh.");
            if (rs >= 10400) return Fail("The booking is already being processed and can no longer be edited. Please contact us.");
            if (rs == 0) return Ok("", "The booking is a draft already.");
            i["runningStatus"] = 0; s.Derive(i, null);
            s.Log(i.S("id"), 0, $"Re-edit by {s.Me(c).S("contactName")}");
            return Ok("", "You can edit the booking now.");
        });
        p.MapPost("/inspections/copy", async (HttpContext c) =>
        {
            var b = await Body(c.Request); var me = s.Me(c)!;
            if (Own(c, b.S("id")) is not { } src) return Fail("The booking was not found.");
            var st = b.I("service-type-id", src.I("serviceTypeId"));
            if (s.ServiceType(st) == null) return Fail("Please select a service type.");
            var n = src.DeepClone().AsObject();
            var id = Guid.NewGuid().ToString();
            foreach (var k in new[] { "sentReports", "guest", "decision", "submitTime", "misStartDate", "misEndDate", "inspectionDate", "shipmentDate", "udpated" }) n.Remove(k);
            var re = b.I("re-isnp") == 1;
            var xml = XElement.Parse(n.S("otherInfo") is { Length: > 0 } x ? x : "<Root/>");
            xml.Element("Forms")?.Element("ClientConclusionDateTime")?.Remove();
            foreach (var (k, v) in new (string, JsonNode?)[] { ("id", id), ("no", s.NextBookingNo()), ("serviceTypeId", st), ("runningStatus", 0), ("conclusion", ""),
                ("clientConclusion", ""), ("isCompleted", 0), ("userId", me.I("userId")), ("created", J.Now), ("createdId", me.I("userId")), ("createdName", me.S("contactName")),
                ("inspectionType", re ? 2 : 1), ("referenceInspectionId", re ? src.S("id") : null), ("referenceInspectionNo", re ? src.S("no") : null),
                ("reInspectionComments", re ? b.S("re-insp-comment") : null), ("otherInfo", xml.ToString(SaveOptions.DisableFormatting)) })
                n[k] = v;
            foreach (var it in Of(s.OrderItems, src.S("id")).ToList()) s.AddItem(id, it.DeepClone().AsObject());
            foreach (var a in Of(s.Attachments, src.S("id")).Where(a => a.I("attachTypeId") is 1 or 8).ToList())
            { var d = a.DeepClone().AsObject(); d["attachId"] = Guid.NewGuid().ToString(); d["inspectionId"] = id; s.Attachments.Add(d); }
            s.Inspections.Add(n);
            s.Derive(n, s.Factory(n.S("factoryId")));
            s.Log(id, 0, $"Copied from {src.S("no")} by {me.S("contactName")}");
            return Ok(new { id }, "Copied successfully.");
        });
        p.MapGet("/inspections/booking-by-list", (HttpContext c) =>
        {
            var me = s.Me(c)!;
            return Ok(s.Accounts.Where(a => a.S("companyId") == me.S("companyId") && (a == me || s.Inspections.Any(i => i.I("userId") == a.I("userId"))))
                .Select(a => new { userID = a.I("userId"), userName = a.S("contactName") }));
        });

        // ---- order items and attachments ----
        api.MapGet("/inspections/{id:guid}/order-items", (Guid id) => Ok(Of(s.OrderItems, id.ToString()).OrderBy(x => x.I("sortIndex"))));
        api.MapGet("/inspections/{id:guid}/attachments", (HttpContext c, Guid id, int? attachType) =>
            Ok(Of(s.Attachments, id.ToString()).Where(a => attachType == null || a.I("attachTypeId") == attachType).Select(a => new
            {
                attachId = a.S("attachId"), inspectionId = a.S("inspectionId"), attachTypeId = a.I("attachTypeId"), fileHost = Base(c.Request),
                pathAndName = a.S("pathAndName"), title = a.S("title"), fileSize = a.I("fileSize"), fileType = a.S("fileType"),
                downloadUrl = Url(c.Request, a), createdAt = a.D("createdAt"), relatedGuidId = a.G("relatedGuidId"),
            })));
        api.MapPost("/inspections/{id:guid}/attachments", async (HttpContext c, Guid id) =>
        {
            var b = await Body(c.Request); var me = s.Me(c);
            if (me == null && !Store.GuestSign(b.L("Timestamp"), b.S("Sign")))
                return Results.Json(new { ok = false, msg = "Unauthorized", errorLevel = 0 }, statusCode: 401);
            var i = s.Inspection(id.ToString());
            if (i != null && (me != null ? i.S("companyId") != me.S("companyId") : i["guest"] == null)) return Fail("The booking was not found.");
            if (b.S("PathAndName").Trim() == "" || b.S("Title").Trim() == "") return Fail("The file name is missing.");
            var attachId = b.G("AttachId") is { } g && g != Guid.Empty ? g.ToString() : Guid.NewGuid().ToString();
            var a = s.Attachments.FirstOrDefault(x => x.S("attachId").Is(attachId));
            if (a != null && !a.S("inspectionId").Is(id.ToString())) return Fail("The attachment belongs to another booking.");
            if (a == null) s.Attachments.Add(a = new JsonObject { ["attachId"] = attachId, ["createdAt"] = J.Now });
            a["inspectionId"] = id.ToString(); a["companyId"] = me.S("companyId"); a["attachTypeId"] = b.I("AttachTypeId", 1);
            a["pathAndName"] = b.S("PathAndName").Trim('/'); a["title"] = b.S("Title"); a["fileSize"] = b.I("FileSize");
            a["fileType"] = b.S("FileType"); a["relatedGuidId"] = b.G("RelatedGuidId")?.ToString(); a["isDeleted"] = 0;
            return Ok(attachId, "Uploaded successfully.");
        });
        IResult DeleteAttach(string inspectionId, string attachId, Func<JsonObject, bool> allowed)
        {
            var a = Of(s.Attachments, inspectionId).FirstOrDefault(x => x.S("attachId").Is(attachId));
            if (a == null || !allowed(a)) return Fail("The attachment was not found.");
            if (s.Inspection(inspectionId) is { } i && i.I("runningStatus") != 0) return Fail("Attachments of a submitted booking cannot be deleted.");
            a["isDeleted"] = 1;
            return Ok("", "Deleted successfully.");
        }
        p.MapDelete("/inspections/{id:guid}/attachments/{attachId:guid}", (HttpContext c, Guid id, Guid attachId) =>
            DeleteAttach(id.ToString(), attachId.ToString(), a => a.S("companyId") == s.Me(c).S("companyId")));
        api.MapDelete("/inspections/{id:guid}/attachments/{attachId:guid}/{sign}/{timestamp:long}", (Guid id, Guid attachId, string sign, long timestamp) =>
            Store.GuestSign(timestamp, sign) ? DeleteAttach(id.ToString(), attachId.ToString(), a => a.S("companyId") == "")
                : Fail("The request signature is invalid. Please reload the page."));
        app.MapGet("/files/{attachId:guid}", (Guid attachId) =>
        {
            var a = s.Attachments.FirstOrDefault(x => x.S("attachId").Is(attachId.ToString()) && x.I("isDeleted") == 0);
            if (a == null || !s.Objects.TryGetValue(a.S("pathAndName"), out var o)) return Results.NotFound();
            return Results.File(o.Data, Types.TryGetContentType(a.S("pathAndName"), out var t) ? t : "application/octet-stream", a.S("title"));
        });
        api.MapGet("/oss/access-token", (HttpContext c) =>
        {
            var ak = "STS." + Store.Token(12);
            s.Sts[ak] = (Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)), Convert.ToBase64String(RandomNumberGenerator.GetBytes(48)), DateTime.UtcNow.AddSeconds(Store.StsLifetime));
            return Ok(new { accessKeyId = ak, accessKeySecret = s.Sts[ak].Secret, securityToken = s.Sts[ak].Token, endpoint = Base(c.Request), filesBucket = Store.Bucket, expiration = Store.StsLifetime, area = "us" });
        });

        // ---- reports and decisions ----
        p.MapGet("/inspections/{id:guid}/reports", (HttpContext c, Guid id) => Own(c, id.ToString()) is not { } i ? Fail("The booking was not found.")
            : Ok(Of(s.Reports, i.S("id")).Select(r => new
            {
                attachID = r.S("reportId"), inspectionID = i.S("id"), dataSourceType = "onlinerep", relatedGuidID = r.S("reportId"), title = r.S("title"),
                fileHost = Base(c.Request), pathAndName = r.S("pdfPath"), fileSize = 0, fileType = ".pdf", createdUserId = 0, createdUserName = "",
                createdAt = r.D("createdAt"), downloadUrl = "",
            })));
        p.MapGet("/inspections/{id:guid}/problem-remarks", (HttpContext c, Guid id) => Own(c, id.ToString()) is not { } i ? Fail("The booking was not found.")
            : Ok(Of(s.Reports, i.S("id")).Where(r => r.S("problemRemarks") != "").Select(r => new
            { reportId = r.S("reportId"), title = r.S("title"), serviceTypeAbbr = i.S("serviceTypeAbbr"), problemRemarks = r.S("problemRemarks") })));
        p.MapGet("/inspections/{id:guid}/send-reports", (HttpContext c, Guid id, int? topNumber) => Own(c, id.ToString()) is not { } i ? Fail("The booking was not found.")
            : Ok(i.A("sentReports").OrderByDescending(x => x.D("sentAt")).Take(topNumber ?? 10)));
        p.MapGet("/inspections/{id:guid}/decision-emails", (HttpContext c, Guid id) =>
        {
            if (Own(c, id.ToString()) is not { } i) return Fail("The booking was not found.");
            var f = s.Factory(i.S("factoryId")); var cs = f.A("contacts").OrderBy(x => x.I("isPrimary") == 1 ? 0 : 1).ToList();
            return Ok(new
            {
                toEmail = string.Join(";", cs.Select(x => x.S("email")).Where(x => x != "")),
                contactName = string.Join(";", cs.Select(x => x.S("englishName"))),
                contactMailDict = s.Me(c).A("contacts").ToDictionary(x => x.S("contactID"), x => x.S("email")),
            });
        });
        p.MapPost("/inspections/{id:guid}/make-decision", async (HttpContext c, Guid id) =>
        {
            var b = await Body(c.Request); var me = s.Me(c)!;
            if (Own(c, id.ToString()) is not { } i) return Fail("The booking was not found.");
            if (i.I("runningStatus") <= 10405 || !Of(s.Reports, i.S("id")).Any()) return Fail("The report is not ready for a decision yet.");
            var act = b.S("act");
            if (!act.Is("Approved") && !act.Is("Rejected")) return Fail("Please choose to approve or reject the report.");
            act = act.Is("Approved") ? "Approved" : "Rejected";
            var to = b.S("to").Trim(';');
            if ((b.S("sendEmail") == "1" || b.S("isPreview") == "1") && to == "") return Fail("Please enter at least one recipient.");
            var bad = string.Join(";", new[] { to, b.S("cc"), b.S("bcc") }).Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).FirstOrDefault(x => !IsEmail(x));
            if (bad != null) return Fail($"The e-mail {bad} is not valid.");
            var by = b.S("byName") is { Length: > 0 } n ? n : me.S("contactName");
            var reInsp = b.S("isReInsp") == "1";
            var content = $"Dear {b.S("name").Replace(";", ", ")},\n\nthe {i.S("serviceTypeAbbr")} report of booking {i.S("no")} ({i.S("productName")}, PO {i.S("orderNo")}) " +
                $"has been {act.ToLowerInvariant()} by {by}.\n" + (b.S("msg") != "" ? $"\nComment: {b.S("msg")}\n" : "") +
                (reInsp ? $"\nA re-inspection is requested: {b.S("reInspReq")} (paid by {b.S("reInspPaidBy")}).\n" : "") +
                (b.S("isShareReport") == "1" ? "\nThe report is attached.\n" : "") + $"\nBest regards,\n{by}\n{me.S("companyName")}";
            var outp = new
            {
                to, cc = b.S("cc"), bcc = b.S("bcc"), subject = $"{act}: {i.S("serviceTypeAbbr")} report {i.S("no")} - {i.S("productName")}", content,
                reInspReq = b.S("reInspReq"), reInsp = reInsp ? "1" : "0", fromSite = "app", id = i.S("id"), hasYourComment = b.S("msg") != "" ? "1" : "0",
            };
            if (b.S("isPreview") == "1") return Ok(outp);
            i["clientConclusion"] = act;
            var xml = XElement.Parse(i.S("otherInfo") is { Length: > 0 } x ? x : "<Root/>");
            if (xml.Element("Forms") == null) xml.Add(new XElement("Forms"));
            xml.Element("Forms")!.SetElementValue("ClientConclusionDateTime", J.Now.ToString("yyyy-MM-dd HH:mm"));
            i["otherInfo"] = xml.ToString(SaveOptions.DisableFormatting);
            i["decision"] = new JsonObject { ["act"] = act, ["by"] = by, ["msg"] = b.S("msg"), ["reInsp"] = reInsp, ["reInspReq"] = b.S("reInspReq"), ["reInspPaidBy"] = b.S("reInspPaidBy") };
            s.Log(i.S("id"), i.I("runningStatus"), $"{act} by {by}");
            if (b.S("sendEmail") == "1")
            {
                s.Outbox.Add((string.Join(";", to, b.S("cc"), b.S("bcc")).Trim(';'), outp.subject, content));
                if (i["sentReports"] is not JsonArray sent) i["sentReports"] = sent = [];
                if (b.S("isShareReport") == "1")
                    foreach (var r in Of(s.Reports, i.S("id")).Where(r => r.S("status") == "completed"))
                        sent.Add(new JsonObject { ["attachName"] = r.S("reportNo") + ".pdf", ["sentAt"] = J.Now, ["deletedTime"] = null });
            }
            return Ok(outp, b.S("sendEmail") == "1" ? "The e-mail has been sent." : "Your decision has been saved.");
        });
        p.MapGet("/reports/{id:guid}", (HttpContext c, Guid id) =>
        {
            if (Report(c, id.ToString()) is not { } r) return Fail("The report was not found.");
            var i = s.Inspection(r.S("inspectionId"))!;
            return Ok(new
            {
                ReportId = r.S("reportId"), ReportNo = r.S("reportNo"), Title = r.S("title"), InspectionId = i.S("id"), InspectionNo = i.S("no"),
                FactoryId = i.S("factoryId"), FactoryName = i.S("factoryName"), FactoryName_En = i.S("factoryName_En"), ServiceTypeId = i.I("serviceTypeId"),
                ServiceTypeName = i.S("serviceTypeName"), ServiceTypeAbbr = i.S("serviceTypeAbbr"), OrderNo = i.S("orderNo"), ProductName = i.S("productName"),
                StartDate = i.D("misStartDate") ?? i.D("inspectionDate") ?? r.D("createdAt"), EndDate = i.D("misEndDate") ?? r.D("createdAt"),
                Conclusion = r.S("conclusion"), PdfUrl = r.S("pdfPath"), Status = r.S("status") == "completed" ? 1 : 0, ClientReference = i.S("ref"),
                CreatedAt = r.D("createdAt"), UpdatedAt = r.D("createdAt"),
            });
        });
        p.MapGet("/reports/exists-pdf/{id:guid}", (HttpContext c, Guid id) =>
        {
            if (Report(c, id.ToString()) is not { } r) return Fail("The report was not found.");
            if (r.S("status") == "draft") return Ok(new { Code = "pdf-draft", PathAndName = "", Title = r.S("title") }, "The report is still a draft.");
            if (r.S("status") != "completed") return Ok(new { Code = "rep-not-completed", PathAndName = "", Title = r.S("title") }, "The report is not completed yet.");
            return Ok(new { Code = r.S("pdfPath") != "" ? "pdf-exist" : "pic-found", PathAndName = r.S("pdfPath"), Title = r.S("title") });
        });
        p.MapGet("/reports/api-auth-string/{id:guid}", (HttpContext c, Guid id) =>
        {
            if (Report(c, id.ToString()) is not { } r) return Fail("The report was not found.");
            var ts = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            var auth = Store.Token();
            s.ReportAuth[auth] = (r.S("reportId"), ts);
            return Ok(new { Timestamp = ts, AuthString = auth });
        });
        app.MapGet("/report/ajax/api.ashx", (string? actionType, string? timestamp, string? authString) =>
        {
            static IResult Ajax(bool ok, string msg, string? pdf = null) => Results.Json(new
            { success = ok, errorLevel = 0, code = "", data = (string?)null, msg, args = pdf == null ? new Dictionary<string, string>() : new() { ["pdfUrl"] = pdf } });
            if (actionType != "create_online_rpt_pdf") return Ajax(false, "Unknown action.");
            if (authString == null || !s.ReportAuth.Remove(authString, out var a) || a.Timestamp != timestamp ||
                DateTimeOffset.UtcNow.ToUnixTimeSeconds() - long.Parse(a.Timestamp) > 600) return Ajax(false, "The authorization has expired.");
            var r = s.Reports.First(x => x.S("reportId") == a.ReportId);
            r["pdfPath"] = $"reports/{r.D("createdAt"):yyyy/MM}/{r.S("reportNo")}.pdf";
            return Ajax(true, "", r.S("pdfPath"));
        });
        api.MapGet("/reports/download-report-pdf", (string? path, string? title) =>
        {
            var r = s.Reports.FirstOrDefault(x => x.S("pdfPath") != "" && x.S("pdfPath") == path?.TrimStart('/'));
            if (r == null) return Results.NotFound();
            var i = s.Inspection(r.S("inspectionId"))!;
            var lines = new List<string>
            {
                $"Report no.: {r.S("reportNo")}", $"Booking no.: {i.S("no")}    Client reference: {i.S("ref")}",
                $"Service: {i.S("serviceTypeAbbr")} - {i.S("serviceTypeName")}", $"Vendor: {i.S("factoryName_En")}, {i.S("factoryLocation")}, {i.S("factoryCountry")}",
                $"Inspection date: {i.D("misStartDate") ?? i.D("inspectionDate"):yyyy-MM-dd}", $"Product: {i.S("productName")}    PO: {i.S("orderNo")}",
                $"AQL: level {i.S("AQLLevelName")}, critical {i.S("AQLCritical")}, major {i.S("AQLMajor")}, minor {i.S("AQLMinor")}; sample size {i.I("SampleSize")}",
                "", "Items:",
            };
            lines.AddRange(Of(s.OrderItems, i.S("id")).Select(x => $"  {x.S("itemNo")} {x.S("itemName")}: {x.I("qty")} {x.S("units")}"));
            lines.AddRange(["", $"Conclusion: {r.S("conclusion")}", $"Findings: {r.S("problemRemarks")}",
                $"Client decision: {(i.S("clientConclusion") == "" ? "pending" : i.S("clientConclusion") + " by " + i["decision"].S("by"))}"]);
            var name = string.IsNullOrWhiteSpace(title) ? r.S("reportNo") : title;
            return Results.File(Media.Pdf(r.S("title"), lines), "application/pdf", name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? name : name + ".pdf");
        });
    }

    /// <summary>Saves a draft or submits a booking from a SetBookingInput body (D8, and D9 for guests).</summary>
    static (IResult Result, JsonObject? Booking) Save(Store s, JsonObject b, string companyId, int userId, string userName, JsonObject? f)
    {
        var submit = b.S("SaveType").Is("submit");
        var id = b.G("InspectionId") is { } g && g != Guid.Empty ? g.ToString() : Guid.NewGuid().ToString();
        var i = s.Inspection(id);
        if (i != null && (i.S("companyId") != companyId || i.I("isDeleted") == 1)) return (Fail("The booking was not found."), null);
        if (i != null && i.I("runningStatus") != 0) return (Fail("The booking has been submitted and can no longer be changed."), null);
        var st = s.ServiceType(b.I("ServiceTypeId"));
        if (st == null) return (Fail("Please select a service type."), null);
        var items = b.A("OrderItems").Where(x => x.S("ItemName").Trim() != "" || x.S("ItemNo").Trim() != "").ToList();
        if (submit)
        {
            if (b.D("InspectionDate") is not { } d) return (Fail("Please select the inspection date."), null);
            if (d.Date < J.Now.Date) return (Fail("The inspection date cannot be in the past."), null);
            if (f == null || f.I("isDeleted") == 1) return (Fail("Please select a vendor."), null);
            if (b.S("ModType").Has("product") && items.Count == 0) return (Fail("Please add at least one product."), null);
            if (items.Any(x => x.I("qty") <= 0)) return (Fail("Please enter the quantity of every product."), null);
        }
        if (i == null)
        {
            i = new JsonObject
            {
                ["id"] = id, ["no"] = s.NextBookingNo(), ["companyId"] = companyId, ["userId"] = userId, ["created"] = J.Now, ["createdId"] = userId,
                ["createdName"] = userName, ["runningStatus"] = 0, ["formType"] = 2, ["isDeleted"] = 0, ["isValid"] = 1, ["fromSite"] = 5,
            };
            s.Inspections.Add(i);
            s.Log(id, 0, $"Booking created by {userName}");
        }
        var names = items.Select(x => x.S("ItemName")).Where(x => x != "");
        var keep = new Dictionary<string, JsonNode?>
        {
            ["serviceTypeId"] = st.I("id"), ["inspectionType"] = b.I("InspectionType", 1), ["inspectionDate"] = b.D("InspectionDate"),
            ["shipmentDate"] = b.D("ShipmentDate"), ["ref"] = b.S("ClientReference"), ["notAllowedChangeDate"] = b.I("NotAllowedChangeDate"),
            ["referenceInspectionId"] = b.G("ReferenceInspectionId")?.ToString(), ["referenceInspectionNo"] = b.S("ReferenceInspectionNo"),
            ["reInspectionComments"] = b.S("ReInspectionComments"),
            ["productName"] = new[] { b.S("ProductName"), b.S("OptionalProdName"), names.FirstOrDefault() ?? "" }.FirstOrDefault(x => x != "") ?? "",
            ["productCateName"] = b.S("ProductCate"), ["orderNo"] = string.Join(", ", items.Select(x => x.S("OrderNo")).Where(x => x != "").Distinct()),
            ["orderQty"] = items.Sum(x => x.I("qty")), ["orderUnit"] = items.FirstOrDefault().S("Units"), ["orderUnitOther"] = items.FirstOrDefault().S("UnitOther"),
            ["orderStyleCount"] = items.Count, ["IsCustomAQL"] = b.S("AqlIsStandard") == "1" ? 1 : 0,
            ["AQLLevelId"] = b.I("AqlLevel"), ["AQLLevel"] = b.S("AqlLevelVal"), ["AQLLevelName"] = b.S("AqlLevelText"),
            ["AQLCriticalId"] = b.I("AqlCr"), ["AQLCritical"] = b.S("AqlCrText"), ["AQLCriticalAccepted"] = b.S("AqlCrAllowed"),
            ["AQLMajorId"] = b.I("AqlMa"), ["AQLMajor"] = b.S("AqlMaText"), ["AQLMajorAccepted"] = b.S("AqlMaAllowed"),
            ["AQLMinorId"] = b.I("AqlMi"), ["AQLMinor"] = b.S("AqlMiText"), ["AQLMinorAccepted"] = b.S("AqlMiAllowed"), ["SampleSize"] = b.I("AqlSampleSize"),
            ["savingReferenceSampleTypeId"] = b.I("saveRefSampleTypeId"), ["savingReferenceSampleName"] = b.S("saveRefSampleName"),
            ["savingReferenceSampleComments"] = b.S("saveRefSampleComm"), ["specialRequirements"] = string.Join("\n", b.A("specialReq").Select(x => x.S("OtherComment"))),
            ["destinationCountryId"] = b.S("DestCountryId"), ["destinationCountryName"] = b.S("DestCountryName"), ["destinationCountryName_En"] = b.S("DestCountryNameEn"),
            ["notMetMinQty"] = b.S("NotMetMinQty"), ["otherInfo"] = OtherInfo(b, st.I("id"), i.S("otherInfo")),
            ["udpated"] = J.Now, ["updatedId"] = userId, ["updatedName"] = userName,
        };
        foreach (var (k, v) in keep) i[k] = v;
        foreach (var old in s.OrderItems.Where(x => x.S("inspectionId") == id).ToList()) s.OrderItems.Remove(old);
        var saved = items.Select(x => (s.AddItem(id, new JsonObject
        {
            ["orderNo"] = x.S("OrderNo"), ["itemName"] = x.S("ItemName"), ["itemNo"] = x.S("ItemNo"), ["qty"] = x.I("qty"), ["units"] = x.S("Units"),
            ["unitOther"] = x.S("UnitOther"), ["pcsOfUnit"] = x.I("PcsOfUnit"), ["sampleSize"] = null, ["isCustomAQL"] = i.I("IsCustomAQL"),
            ["aQLLevelId"] = i.I("AQLLevelId"), ["aQLLevel"] = i.S("AQLLevel"), ["aQLCriticalId"] = i.I("AQLCriticalId"), ["aQLMajorId"] = i.I("AQLMajorId"), ["aQLMinorId"] = i.I("AQLMinorId"),
        }), x.S("OriginalItemID"))).ToList();
        if (submit)
        {
            i["runningStatus"] = 10000; i["submitTime"] = J.Now; i["submitTimes"] = i.I("submitTimes") + 1;
            s.Log(id, 10000, $"Submitted by {userName}");
        }
        s.Derive(i, f);
        return (Ok(new { orderItemList = saved.Select(x => new { itemID = x.Item1.I("itemId"), originalItemID = x.Item2 }) },
            submit ? $"Your booking {i.S("no")} has been submitted." : "Saved successfully."), i);
    }

    /// <summary>The otherInfo XML (&lt;Root&gt;) the app reads back: forms, instructions, copies, audit fields.</summary>
    static string OtherInfo(JsonObject b, int st, string oldXml)
    {
        var forms = new XElement("Forms");
        foreach (var (name, key) in new[] { ("Container20", "Container20"), ("Container40", "Container40"), ("Container40HQ", "Container40HQ"), ("ContainerOther", "ContainerOther"),
            ("ContainerOtherQty", "ContainerOtherQty"), ("AuditStandard", "AuditStandard"), ("SmetaAnnounce", "AnnouncedType"), ("MemberType", "MemberType"),
            ("SedexCompanyNo", "SedexCompanyNo"), ("SedexSiteNo", "SedexSiteNo") })
            if (b.S(key) != "") forms.Add(new XElement(name, b.S(key)));
        if (b.D("InspectionEndDate") is { } end) forms.Add(new XElement("AuditEndDate", end.ToString("yyyy-MM-dd")));
        if (oldXml != "" && XElement.Parse(oldXml).Element("Forms")?.Element("ClientConclusionDateTime") is { } cdt) forms.Add(cdt);
        var req = b.A("specialReq");
        var root = new XElement("Root", forms, st is 1243 or 157
            ? new XElement("SpecificInstruction", req.Select(r => new XElement("Item", new XElement("Instruction", r.S("OtherComment")), new XElement("Weight", r.S("Weight")))))
            : new XElement("SpecialOtherComments", req.Select(r => new XElement("Item", new XElement("Text", r.S("OtherComment"))))),
            new XElement("SendCopyTo", b.A("SendCopyTo").Select(r => new XElement("Item", new XElement("Email", r.S("Email")), new XElement("Type", r.S("RepType"))))),
            new XElement("Smeta", new XElement("Fields", b.S("Smeta")), new XElement("Pillar", b.S("Pillar")), new XElement("Other", b.S("SmetaOther"))),
            new XElement("Sa8000", new XElement("Pillar", b.S("Pillar"))));
        var audit = b.A("AuditFieldList");
        if (st == 1243 && audit.Count > 0)
            root.Add(new XElement("FactoryAuditNewFieldsV2", new XElement("Item", AuditCols.Zip(audit).Select(z => new XElement(z.First, z.Second.S("Weight"))))));
        return root.ToString(SaveOptions.DisableFormatting);
    }
}
