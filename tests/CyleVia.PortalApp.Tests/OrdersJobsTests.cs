/*
 * Follows bookings from the Account tab through the orders list and its filters, a booking's
 * detail, report downloads and the decision e-mail. Every check is made against app.Store, the
 * store the tests share. AddBooking puts extra bookings straight into that store by cloning the
 * seeded DPI record. The list and detail screens then show them as if they were booked in the app.
 * Tests that change shared records undo it in finally blocks, which run even when an assertion
 * fails. The added list bookings are marked deleted, and the PSI booking's decision is cleared.
 */
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using PortalServer;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>
/// Following bookings from the Account tab: the orders list, a booking's detail, its report PDF and the
/// decision e-mail. The seeded completed PSI booking (report RP2501210001) is put back as it was.
/// </summary>
[Collection("app")]
public class OrdersJobsTests(AppFixture app)
{
    /// <summary>
    /// These are the ids passed to app.Store.Inspection. The decision test shows that Psi is the
    /// record behind booking BK2501150001.
    /// </summary>
    const string Psi = "0f1e2d3c-4b5a-4968-8776-a5b4c3d20001", Dpi = "0f1e2d3c-4b5a-4968-8776-a5b4c3d20002";

    /// <summary>A copy of the seeded DPI booking under another product name, as if booked in the app.</summary>
    JsonObject AddBooking(string product, int status, DateTime? date = null)
    {
        // DeepClone keeps later edits to the copy away from the seeded DPI record.
        var booking = app.Store.Inspection(Dpi).DeepClone().AsObject();
        // The clone gets a new id, the next booking number, the given product and status, and a
        // date 20 days ahead unless one is passed. Every other field stays as in the DPI record.
        foreach (var (key, value) in new (string, JsonNode)[] { ("id", Guid.NewGuid().ToString()), ("no", app.Store.NextBookingNo()),
            ("productName", product), ("runningStatus", status), ("inspectionDate", date ?? DateTime.Today.AddDays(20)), ("created", J.Now) })
        {
            booking[key] = value;
        }

        // Derive is handed the factory found by the clone's factoryId before the booking is added.
        // Only after the Add does the orders list see it.
        app.Store.Derive(booking, app.Store.Factory(booking.S("factoryId")));
        app.Store.Inspections.Add(booking);
        return booking;
    }

    /// <summary>
    /// Render runs on the phone's loop and returns the current screen text without sending any
    /// command.
    /// </summary>
    Task<string> Screen() => app.Phone.Loop.Invoke(app.Phone.Screen.Render);

    /// <summary>
    /// Each order card shows one "Your Ref:" line, so the count of matches is the number of cards
    /// listed.
    /// </summary>
    static int Items(string screen) => Regex.Matches(screen, "Your Ref:").Count;

    [Fact]
    public async Task Orders_FilteredSearchedPagedResetAndOpened()
    {
        // Eleven bookings dated today, one more than the first page of 10, make "more..." load at
        // least one more card.
        var added = Enumerable.Range(1, 11).Select(n => AddBooking($"Pager toy {n:D2}", 10401, DateTime.Today)).ToList();
        try
        {
            var screen = await app.Orders();
            Assert.Equal(10, Items(screen));
            await app.Run("tap more...");
            // Until keeps rendering the screen until more than 10 cards are listed.
            await BookingSteps.Until(() => Items(Screen().Result) > 10);

            await app.Run("tap DPI");
            await app.Run("tap Completed");
            screen = await app.Run("tap Search");
            // DPI and Completed together match no booking.
            Assert.Contains("\n0 found\n", await app.Phone.WaitFor("\n0 found\n"));
            Assert.Contains("Toast: Resetted", await app.Run("tap Reset"));
            await app.Run("tap Completed");
            await app.Run("tap Search");
            // Completed alone finds the seeded PSI booking but neither the seeded DPI booking nor
            // the added ones.
            screen = await app.Phone.WaitFor("Plush bear 30 cm");
            Assert.DoesNotContain("Wooden puzzle set", screen);
            Assert.DoesNotContain("Pager toy", screen);

            await app.Run("tap Reset");
            // After names the picker that follows each label on the screen; the first two picks
            // are each followed by a choice.
            await app.Run($"pick {BookingSteps.After(screen, "Date")} Today");
            await app.Run($"pick {BookingSteps.After(screen, "Vendor")} Shenzhen Minghui Toys Factory");
            await app.Run($"pick {BookingSteps.After(screen, "Booked By")} myself only");
            await app.Run("tap Search");
            // Today's date, the vendor and "myself only" together match exactly the eleven added
            // bookings.
            screen = await app.Phone.WaitFor("\n11 found\n");
            Assert.Contains("Pager toy 11", screen);
            Assert.DoesNotContain("Plush bear 30 cm", screen);

            // Searching by the fifth added booking's number, then tapping it, opens its detail
            // with the same number and a processing log.
            await app.Search(added[4].S("no"));
            await app.Run("tap \"Pager toy 05\"");
            Assert.Contains(added[4].S("no"), await app.Phone.WaitFor("Processing Log"));

            // The Reports tab lists the PSI booking and none of the added bookings, and adding
            // Failed leaves nothing.
            screen = await app.Orders("Reports");
            Assert.Contains("Plush bear 30 cm", screen);
            Assert.DoesNotContain("Pager toy", screen);
            await app.Run("tap Failed");
            await app.Run("tap Search");
            Assert.Contains("\n0 found\n", await app.Phone.WaitFor("\n0 found\n"));
        }
        finally
        {
            // The added bookings are only marked deleted, so the store keeps them but they stop
            // showing up in the lists the other tests read.
            added.ForEach(b => b["isDeleted"] = 1);
        }
    }

    [Fact]
    public async Task BookingDetail_PreviewLogReEditAndInspectAgain()
    {
        // A booking shown as Scheduling offers neither Re-Edit nor Submit.
        var screen = await app.Open("BK2502030002", "Wooden puzzle set");
        Assert.Contains("Scheduling", screen);
        Assert.Contains("Wooden puzzle 24 pcs", screen);
        Assert.DoesNotContain("Re-Edit", screen);
        Assert.DoesNotContain("] Submit", screen);

        // Status 10000 is shown as "Awaiting confirmation" and offers Re-Edit.
        var booking = AddBooking("Re-edit toy", 10000);
        screen = await app.Open(booking.S("no"), "Re-edit toy");
        Assert.Contains("Awaiting confirmation", screen);
        // The status changes in the store after the screen has been shown. The re-edit request is
        // then refused with "status has changed", so the stored status is checked when Re-Edit is
        // confirmed.
        booking["runningStatus"] = 10400;
        Assert.Contains("Are you sure to re-edit this order?", await app.Run("tap Re-Edit"));
        await app.Run("answer Yes");
        Assert.Contains("The booking status has changed, please refresh.", await app.Phone.WaitFor("has changed"));
        await app.Run("answer ok");
        booking["runningStatus"] = 10000;
        await app.Run("tap Re-Edit");
        await app.Run("answer Yes");
        Assert.Contains("] Submit", await app.Phone.WaitFor("] Submit"));
        // A successful re-edit sets runningStatus to 0 and brings back the Submit button.
        Assert.Equal(0, booking.I("runningStatus"));

        screen = await app.Open("BK2501150001", "Plush bear 30 cm");
        Assert.Contains("Report sending", screen);
        // Inspection Again warns that the order contents entered will be covered, before a service
        // is chosen.
        Assert.Contains("the order contents you entered will be covered", await app.Run("tap \"Inspection Again\""));
        await app.Run("answer Yes");
        await app.Phone.WaitFor("Quality Control");
        Assert.Contains("Are you sure you want to copy?", await app.Run("tap \"During Production Inspection\""));
        await app.Run("answer Yes");
        screen = await app.Phone.WaitFor("During Production Inspection\n");
        // The copy is found as the last record with serviceTypeId "1245" and the seeded product
        // name. Last, rather than Single, allows for copies left by earlier runs against the same
        // store.
        var copy = app.Store.Inspections.Last(i => i.S("serviceTypeId") == "1245" && i.S("productName") == "Plush bear 30 cm");
        Assert.Equal(0, copy.I("runningStatus"));
        Assert.Contains(copy.S("no"), screen);
        // Details of the original booking, such as "Plush bear brown", carry over into the copy,
        // which opens ready to submit.
        Assert.Contains("Plush bear brown", screen);
        Assert.Contains("] Submit", screen);
    }

    [Fact]
    public async Task ReportPdf_DraftAndIncompleteRefused_ReadyOneSavedInTodaysFolderAndOpened()
    {
        await app.Open("BK2501150001", "Plush bear 30 cm", "Reports");
        await app.Run("tap \"PSI carton drop test - Plush bear 30 cm\"");
        // Of the three reports, the draft and the incomplete one each end with a message and no
        // file.
        Assert.Contains("This is a draft report and no pdf to download.", await app.Phone.WaitFor("draft report"));
        await app.Run("answer ok");
        await app.Run("tap \"PSI lab test - Plush bear 30 cm\"");
        Assert.Contains("The report is not completed. Please try again later.", await app.Phone.WaitFor("not completed"));
        await app.Run("answer ok");

        await app.Run("tap \"PSI report - Plush bear 30 cm\"");
        // The ready report is counted as opened once the phone records a path ending in the report
        // title.
        await BookingSteps.Until(() => app.Phone.Opened.Any(o => o.EndsWith("PSI report - Plush bear 30 cm")));
        var pdf = app.Phone.Opened.Last(o => o.EndsWith("PSI report - Plush bear 30 cm"));
        // The saved path contains a folder named for today's local date as yyyyMMdd, followed by
        // the report file. The file content starts with the PDF header.
        Assert.Contains(Path.Combine(DateTime.Now.ToString("yyyyMMdd"), "PSI report"), pdf);
        Assert.StartsWith("%PDF", File.ReadAllText(pdf));
    }

    [Fact]
    public async Task Decision_ApprovedByEmailThenChangedToRejectWithReInspection()
    {
        // This is the live store object, so the checks at the end read the changes the app makes
        // to it.
        var booking = app.Store.Inspection(Psi);
        try
        {
            await app.Open("BK2501150001", "Plush bear 30 cm", "Reports");
            await app.Run("tap Approve");
            var screen = await app.Phone.WaitFor("Decided By: Demo User");
            Assert.Contains("Approve Inspection Result", screen);
            // The tap targets after the two prefilled addresses remove them. With both gone, Send
            // Email refuses because To is empty.
            screen = await app.Run($"tap {BookingSteps.After(screen, "liming@minghui.example")}");
            Assert.DoesNotContain("minghui.example", await app.Run($"tap {BookingSteps.After(screen, "zhangwei@minghui.example")}"));
            Assert.Contains("To email is required.", await app.Run("tap \"Send Email\""));

            // The same address is picked for both To and Cc.
            foreach (var field in new[] { "Select To", "Select Cc" })
            {
                await app.Run($"tap \"{field}\"");
                await app.Phone.WaitFor("Done");
                await app.Run("tap qa@demo.example.com");
                Assert.Contains("qa@demo.example.com", await app.Run("tap Done"));
            }

            await app.Run("tap \"Edit Message\"");
            var message = await app.Phone.WaitFor("Tap a phrase");
            // Tapping the first phrase under "Tap a phrase" adds its text to the message.
            await app.Run($"tap {BookingSteps.After(message, "Tap a phrase")}");
            Assert.Contains("please arrange the shipment", await app.Run("tap Save"));

            await app.Run("tap \"Preview Email\"");
            screen = await app.Phone.WaitFor("Email Preview");
            Assert.Contains("Subject: Approved: PSI report BK2501150001 - Plush bear 30 cm", screen);
            Assert.Contains("To: qa@demo.example.com", screen);
            Assert.Contains("Cc: qa@demo.example.com", screen);
            await app.Run("tap <");
            Assert.Contains("Are you sure to send the email?", await app.Run("tap \"Send Email\""));
            await app.Run("answer Yes");
            await app.Phone.WaitFor("Submitted successfully");
            await app.Run("tap OK");
            Assert.Contains("Change to Reject", await app.Phone.WaitFor("Change to Reject"));
            Assert.Equal("Approved", booking.S("clientConclusion"));
            // The outbox entry's To holds the address twice, joined by a semicolon, which matches
            // the two picks, and the body carries the phrase.
            Assert.Contains(app.Store.Outbox, m => m.To == "qa@demo.example.com;qa@demo.example.com" && m.Body.Contains("please arrange the shipment"));

            await app.Open("BK2501150001", "Plush bear 30 cm", "Reports");
            await app.Run("tap \"Change to Reject\"");
            Assert.Contains("You are going to change your decision from \"Approved\" to \"Rejected\"", await app.Phone.WaitFor("change your decision"));
            await app.Run("answer ok");
            screen = await app.Phone.WaitFor("Decided By: Demo User");
            // The target after "] Edit Message" is tapped before the re-inspection fields are
            // filled. Together they end as decision.reInsp set to true in the store.
            screen = await app.Run($"tap {BookingSteps.After(screen, "] Edit Message")}");
            await app.Run("type \"Re-inspection Requirement\" Re-check all cartons");
            await app.Run($"pick {BookingSteps.After(screen, "Re-inspection Paid By")} Vendor");
            // Save Only stores the decision without sending mail.
            Assert.Contains("Only save your decision and no email will be sent.", await app.Run("tap \"Save Only\""));
            await app.Run("answer Yes");
            await app.Phone.WaitFor("Successfully saved");
            await app.Run("answer Ok");
            Assert.Contains("Change to Approve", await app.Phone.WaitFor("Change to Approve"));
            Assert.Equal(("Rejected", true, "Re-check all cartons", "Vendor"), (booking.S("clientConclusion"),
                booking["decision"]["reInsp"].GetValue<bool>(), booking["decision"].S("reInspReq"), booking["decision"].S("reInspPaidBy")));
        }
        finally
        {
            // Emptying clientConclusion and removing decision puts BK2501150001 back as undecided
            // for the other tests.
            booking["clientConclusion"] = "";
            booking.Remove("decision");
        }
    }
}
