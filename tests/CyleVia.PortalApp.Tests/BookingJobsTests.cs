/*
 * BookingSteps packs the device sequences the booking and order tests share: opening a new
 * booking, loading a list, searching it, opening a booking, picking a screen target by its number,
 * uploading a file and polling a condition. BookingJobsTests uses these steps to drive the booking
 * form on the device. It checks the outcome both on the returned screens and in the server store's
 * Inspections, Attachments and Objects. Tappable targets show on the screen text as "[n]", and
 * After reads those numbers where a label is repeated or absent. Values such as references and
 * product names carry a GUID fragment, so that searches and Single lookups find only this run's
 * record on the shared server.
 */
using System.Text.RegularExpressions;
using PortalServer;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>Steps the booking, orders and vendor jobs share.</summary>
static class BookingSteps
{
    /// <summary>Signed in, New tab, Pre-Shipment Inspection's "Book": a new booking on EditInspectionPage.</summary>
    public static async Task<string> NewBooking(this AppFixture app)
    {
        // Starting from Home signed in makes the steps below begin from the same screen every
        // time.
        await app.Home(signedIn: true);
        await app.Run("tab New");
        await app.Run("tap Book");
        // The page opens after navigation, so the step waits for the contact button instead of
        // using the tap's screen.
        return await app.Phone.WaitFor("+ Add a contact");
    }

    /// <summary>The Bookings or Reports list of the Account tab, loaded.</summary>
    public static async Task<string> Orders(this AppFixture app, string list = "Bookings")
    {
        await app.Home(signedIn: true);
        await app.Run("tab Account");
        await app.Run($"tap {list}");
        return await app.Phone.WaitFor("more...");
    }

    /// <summary>Searches the list for a keyword that one booking holds.</summary>
    public static async Task<string> Search(this AppFixture app, string keyword)
    {
        await app.Run($"type \"Product, PO\" {keyword}");
        await app.Run("tap Search");
        // The wait is for exactly one hit, so callers must pass a keyword only one booking holds.
        return await app.Phone.WaitFor("\n1 found\n");
    }

    /// <summary>Finds the booking by its number in the list and opens it.</summary>
    public static async Task<string> Open(this AppFixture app, string no, string product, string list = "Bookings")
    {
        await app.Orders(list);
        await app.Search(no);
        // The product label is tapped by text, so it must appear just once in the results.
        await app.Run($"tap \"{product}\"");
        return await app.Phone.WaitFor("Processing Log");
    }

    /// <summary>The number of the first target after the line holding the words.</summary>
    public static string After(string screen, string words)
    {
        // For example, if a line holding "Shipment Date" is followed by "  [12] ...", the result
        // is "12". If the words are missing, FindIndex gives -1, the skip becomes 0 and the first
        // target on the screen is returned. If no target follows, First throws.
        var lines = screen.Split('\n');
        return lines.Skip(Array.FindIndex(lines, l => l.Contains(words)) + 1)
            .Select(l => Regex.Match(l, @"^\s*\[(\d+)\]")).First(m => m.Success).Groups[1].Value;
    }

    /// <summary>Picks a file of that many bytes on the device for "Upload a file" and waits for the upload.</summary>
    public static async Task<string> Upload(this AppFixture app, string name, int bytes)
    {
        var path = Path.Combine(Path.GetTempPath(), name);
        // Each byte is its index cast to byte, so the content repeats every 256 bytes. A file with
        // the same name is overwritten.
        await File.WriteAllBytesAsync(path, Enumerable.Range(0, bytes).Select(n => (byte)n).ToArray());
        await app.Run("tap \"Upload a file\"");
        await app.Phone.WaitFor("File picker");
        // The file command answers the device's file picker with the path.
        return await app.Run($"file {path}");
    }

    /// <summary>Waits until the condition holds, as a user waits for the screen.</summary>
    public static async Task Until(Func<bool> condition, int seconds = 20)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        // Polls every 100 ms until the condition holds or the time runs out.
        while (!condition() && DateTime.UtcNow < end)
        {
            await Task.Delay(100);
        }

        // The condition is checked once more, so a timeout fails the test. The condition must
        // therefore tolerate being called again.
        Assert.True(condition());
    }
}

/// <summary>Choosing a service on the New tab and booking an inspection while signed in (EditInspectionPage).</summary>
[Collection("app")]
public class BookingJobsTests(AppFixture app)
{
    [Fact]
    public async Task NewTab_GuestChoosesHowToBook_SignedInUserGoesToTheBooking()
    {
        await app.Home();
        // As a guest, the New tab offers sign-in before booking, and the guest path only shows the
        // service description.
        Assert.Contains("Log In & Book", await app.Run("tab New"));
        await app.Run("tap \"Book as Guest\"");
        Assert.Contains("usually carried out when the production is about 10 ~ 80% finished", await app.Run("tap \"During Production Inspection\""));

        await app.Home(signedIn: true);
        var services = await app.Run("tab New");
        Assert.DoesNotContain("Log In & Book", services);
        // Every service has a Book target, so the one that follows the service's own line is
        // picked by number.
        await app.Run($"tap {BookingSteps.After(services, "During Production Inspection")}");
        var booking = await app.Phone.WaitFor("+ Add a contact");
        Assert.Contains("During Production Inspection Booking", booking);
        // First Inspection is the preselected inspection kind on a new booking.
        Assert.Contains("(o) First Inspection", booking);
        Assert.DoesNotContain("Please edit this order on PC website", booking);
    }

    [Fact]
    public async Task Booking_SubmittedWithEverySegment_IsListedAndItsAttachmentOpens()
    {
        var screen = await app.NewBooking();
        // A GUID fragment keeps the reference unique, so both Search and the store's Single find
        // this booking alone.
        var reference = "REF-" + Guid.NewGuid().ToString("N")[..8];
        await app.Run($"type \"Internal Reference\" {reference}");
        // Each typed date returns a new screen. The next target number is read from that latest
        // screen.
        screen = await app.Run($"type {BookingSteps.After(screen, "Estimated Inspection Date")} 2030-01-10");
        await app.Run($"type {BookingSteps.After(screen, "Shipment Date")} 2030-01-20");
        await app.Run("tap \"Select a Vendor\"");
        await app.Phone.WaitFor("Shenzhen Minghui");
        Assert.Contains("Shenzhen Minghui Toys Factory", await app.Run("tap \"Shenzhen Minghui Toys Factory\""));
        await app.Run("tap \"+ Add a product\"");
        await app.Run("type \"Product name\" Teddy bear");
        await app.Run("type \"PO number\" PO-9001");
        await app.Run("type Quantity 500");
        Assert.Contains("Sample Size: 50", await app.Run("tap Save"));
        await app.Run("tap \"+ Add a requirement\"");
        await app.Run("type \"Product Special Requirement\" Check the stitching");
        Assert.Contains("Check the stitching", await app.Run("tap Save"));
        var file = $"spec-{reference}.pdf";
        await app.Upload(file, 250_000);
        // The upload runs in the background; its row shows 100% when done.
        Assert.Contains("100%", await app.Phone.WaitFor("100%"));
        await app.Run("tap \"+ Add a contact\"");
        await app.Phone.WaitFor("qa@demo.example.com");
        Assert.Contains("Send Report Only", await app.Run("tap qa@demo.example.com"));

        // Submit first asks for confirmation, and only Yes sends the booking.
        Assert.Contains("Are you sure to submit?", await app.Run("tap Submit"));
        await app.Run("answer Yes");
        Assert.Contains("Thank you. We have received your request.", await app.Phone.WaitFor("Submitted successfully"));
        Assert.Contains("New Booking", await app.Run("tap OK"));

        // The submitted record is checked field by field against what was typed. The destination
        // country is the form's preset one.
        var booking = app.Store.Inspections.Single(i => i.S("ref") == reference);
        Assert.Equal((10000, "Shenzhen Minghui Toys Factory", "Teddy bear", 500, "United States"), (booking.I("runningStatus"),
            booking.S("factoryName_En"), booking.S("productName"), booking.I("orderQty"), booking.S("destinationCountryName_En")));
        Assert.Equal((new DateTime(2030, 1, 10), new DateTime(2030, 1, 20)), (booking.D("inspectionDate"), booking.D("shipmentDate")));
        Assert.Equal("Check the stitching", booking.S("specialRequirements"));
        Assert.Contains("qa@demo.example.com", booking.S("otherInfo"));
        var attachment = app.Store.Attachments.Single(a => a.S("title") == file);
        // The attachment is linked to the booking by its id.
        Assert.Equal(booking.S("id"), attachment.S("inspectionId"));
        // Objects holds the uploaded bytes under the attachment's path, and the full length proves
        // the whole file arrived.
        Assert.Equal(250_000, app.Store.Objects[attachment.S("pathAndName")].Data.Length);

        await app.Orders();
        Assert.Contains("Teddy bear", await app.Search(reference));
        await app.Run("tap \"Teddy bear\"");
        Assert.Contains("Awaiting confirmation", await app.Phone.WaitFor("Processing Log"));
        Assert.Contains("Are you sure to dowmload this item?", await app.Run($"tap {file}"));
        await app.Run("answer Yes");
        // The download finishes after the answer, so the test polls for an opened path ending in
        // the file name.
        await BookingSteps.Until(() => app.Phone.Opened.Any(o => o.EndsWith(file)));
    }

    [Fact]
    public async Task AuditBooking_SubmitsItsAuditSegmentsAndShowsThemWithCheckoutAndRemarks()
    {
        await app.Home(signedIn: true);
        // The "] " prefix matches only the service's own target line and not other text holding
        // the same words.
        await app.Run($"tap {BookingSteps.After(await app.Run("tab New"), "] Factory Audit")}");
        var screen = await app.Phone.WaitFor("Fields To Be Audited");
        Assert.Contains("Factory Audit Booking", screen);
        Assert.Contains("A1.Legal Validity", screen);
        var product = "Audit " + Guid.NewGuid().ToString("N")[..8];
        await app.Run($"type \"Product Name\" {product}");
        await app.Run("tap \"Select a Vendor\"");
        await app.Phone.WaitFor("Shenzhen Minghui");
        await app.Run("tap \"Shenzhen Minghui Toys Factory\"");
        await app.Run("tap \"+ Add a requirement\"");
        await app.Run("type \"Product Special Requirement\" Check the fire exits");
        await app.Run("tap Save");
        await app.Upload("audit-plan.pdf", 3000);
        await app.Run("tap Submit");
        await app.Run("answer Yes");
        await app.Phone.WaitFor("Submitted successfully");
        await app.Run("tap OK");

        var booking = app.Store.Inspections.Single(i => i.S("productName") == product);
        // Both numbers are asserted as stored; the test expects exactly these values for a
        // submitted audit.
        Assert.Equal((1243, 10000), (booking.I("serviceTypeId"), booking.I("runningStatus")));
        // The audit segments are stored in otherInfo as XML-like elements.
        Assert.Contains("<Instruction>Check the fire exits</Instruction>", booking.S("otherInfo"));
        Assert.Contains("<LegalValidityWeight>10</LegalValidityWeight>", booking.S("otherInfo"));
        screen = await app.Open(booking.S("no"), product);
        foreach (var shown in new[] { "Product and Audit Requirement", "Specific Instruction", "Check the fire exits", "Checkout", "Remark", "Re-Edit" })
        {
            Assert.Contains(shown, screen);
        }

        var attach = "";
        // The regex takes the number of the audit-plan.pdf target only when the next target after
        // it is the Fields one. The lambda assigns that number as it polls, so attach keeps the
        // last match.
        await BookingSteps.Until(() => (attach = Regex.Match(app.Phone.WaitFor("").Result, @"\[(\d+)\] audit-plan\.pdf[^\[]*\[\d+\] Fields").Groups[1].Value) != "");
        Assert.Contains("Are you sure to dowmload this item?", await app.Run($"tap {attach}"));
        await app.Run("answer Yes");
        await BookingSteps.Until(() => app.Phone.Opened.Any(o => o.EndsWith("audit-plan.pdf")));
    }

    [Fact]
    public async Task SmetaDraft_ReopensWithItsOtherFieldListed()
    {
        await app.Home(signedIn: true);
        // This is saved as a draft with Save, not submitted, and then found again by its number.
        await app.Run($"tap {BookingSteps.After(await app.Run("tab New"), "] Sedex Smeta Audit")}");
        await app.Phone.WaitFor("Guideline");
        var other = "Night shifts " + Guid.NewGuid().ToString("N")[..6];
        await app.Run($"type Other {other}");
        await app.Run("pick \"Audit Type\" Announced audit");
        await app.Run("pick \"Audited Factory\" Non-Sedex member");
        await app.Run("tap \"Select a Vendor\"");
        await app.Phone.WaitFor("Shenzhen Minghui");
        await app.Run("tap \"Shenzhen Minghui Toys Factory\"");
        await app.Run("tap Save");
        await app.Run("answer Yes");
        await app.Phone.WaitFor("Save successfully");
        await app.Run("answer ok");

        // The GUID-tagged Other text finds the draft's record.
        var booking = app.Store.Inspections.Single(i => i.S("otherInfo").Contains(other));
        await app.Orders();
        await app.Search(booking.S("no"));
        // The result row is tapped by the "SA -" start of its label.
        await app.Run("tap \"SA -\"");
        Assert.Contains($"\nOther: {other}\n", await app.Phone.WaitFor($"\nOther: {other}\n"));
    }

    [Fact]
    public async Task Booking_InvalidDatesAndServerRefusalsStopTheSubmit_DraftIsSaved()
    {
        var screen = await app.NewBooking();
        var reference = "DRAFT-" + Guid.NewGuid().ToString("N")[..8];
        await app.Run($"type \"Internal Reference\" {reference}");
        screen = await app.Run($"type {BookingSteps.After(screen, "Estimated Inspection Date")} 2030-01-10");
        screen = await app.Run($"type {BookingSteps.After(screen, "Shipment Date")} 2030-01-09");
        // The shipment date is earlier than the inspection date, so it is flagged as soon as it is
        // typed.
        Assert.Contains("The shipment date must be later than the inspection date.", screen);
        var invalid = await app.Run("tap Submit");
        Assert.Contains("Some field values are invalid, please check and submit again.", invalid);
        // The invalid field stops Submit before the confirmation is shown.
        Assert.DoesNotContain("Are you sure to submit?", invalid);
        await app.Run("answer ok");
        Assert.Contains("Value invalid.", await app.Run("tap Save"));
        await app.Run("answer ok");

        // This reuses the screen from the second date entry, where the Shipment Date target number
        // was read.
        await app.Run($"type {BookingSteps.After(screen, "Shipment Date")} 2030-01-20");
        await app.Run("tap Submit");
        await app.Run("answer Yes");
        // The vendor and product checks only come after the confirmation Yes.
        Assert.Contains("Please select a vendor.", await app.Phone.WaitFor("Please select"));
        await app.Run("answer ok");
        await app.Run("tap \"Select a Vendor\"");
        await app.Phone.WaitFor("Shenzhen Minghui");
        await app.Run("tap \"Shenzhen Minghui Toys Factory\"");
        await app.Run("tap Submit");
        await app.Run("answer Yes");
        Assert.Contains("Please add at least one product.", await app.Phone.WaitFor("Please add"));
        await app.Run("answer ok");
        // None of the refused submits created a record.
        Assert.DoesNotContain(app.Store.Inspections, i => i.S("ref") == reference);

        Assert.Contains("Are you sure to save?", await app.Run("tap Save"));
        await app.Run("answer Yes");
        Assert.Contains("Save successfully", await app.Phone.WaitFor("Save successfully"));
        // Saving the draft stores it with running status 0.
        Assert.Equal(0, app.Store.Inspections.Single(i => i.S("ref") == reference).I("runningStatus"));
    }

    [Fact]
    public async Task DestinationCountries_AddedFromThePopupAndRemoved()
    {
        var screen = await app.NewBooking();
        Assert.Contains("United States", screen);
        await app.Run("tap \"+ Add a country\"");
        await app.Phone.WaitFor("Vietnam");
        screen = await app.Run("tap Germany");
        Assert.Contains("Germany", screen);
        // The target after the country's line removes that country.
        screen = await app.Run($"tap {BookingSteps.After(screen, "United States")}");
        Assert.Contains("Germany", screen);
        Assert.DoesNotContain("United States", screen);
    }

    [Fact]
    public async Task Products_AddedEditedAndRemoved_RequirementsAddedAndRemoved()
    {
        await app.NewBooking();
        await app.Run("tap \"+ Add a product\"");
        await app.Run("type \"Product name\" Teddy bear");
        await app.Run("type Quantity 500");
        await app.Run("tap Save");
        await app.Run("tap \"+ Add a product\"");
        await app.Run("type \"Product name\" Rag doll");
        await app.Run("type Quantity 300");
        Assert.Contains("Sample Size: 80", await app.Run("tap Save"));

        // The first Edit on the screen opens the Rag doll product, as the assertions show.
        var edit = await app.Run("tap Edit");
        Assert.Contains("Product name: Rag doll", edit);
        Assert.Contains("Quantity: 300", edit);
        await app.Run("type Quantity 2000");
        var screen = await app.Run("tap Save");
        Assert.Contains("Sample Size: 125", screen);
        // The target after an Edit target is that row's delete action, which asks for confirmation
        // first.
        Assert.Contains("Are you sure to delete this item?", await app.Run($"tap {BookingSteps.After(screen, "] Edit")}"));
        screen = await app.Run("answer Yes");
        Assert.DoesNotContain("Rag doll", screen);
        Assert.Contains("Teddy bear", screen);
        Assert.Contains("Sample Size: 50", screen);

        await app.Run("tap \"+ Add a requirement\"");
        await app.Run("type \"Product Special Requirement\" Drop test on 3 cartons");
        screen = await app.Run("tap Save");
        await app.Run($"tap {BookingSteps.After(screen, "Drop test on 3 cartons")}");
        Assert.DoesNotContain("Drop test on 3 cartons", await app.Run("answer Yes"));
    }

    [Fact]
    public async Task Attachments_RefusedFormatAndRemovedUpload()
    {
        await app.NewBooking();
        await app.Upload("booking-notes.txt", 10);
        var notes = await app.Phone.WaitFor("file format");
        // The refused file is never listed.
        Assert.Contains("The file format can only be jpg, png, pdf, doc, docx, xls, xlsx, heic, heif, mov.", notes);
        Assert.DoesNotContain("booking-notes.txt", notes);
        await app.Run("answer ok");

        var file = $"photo-{Guid.NewGuid():N}.png";
        await app.Upload(file, 5000);
        var screen = await app.Phone.WaitFor("100%");
        // Deleting only marks the attachment: Single still finds the record, with isDeleted
        // turning from 0 to 1.
        Assert.Equal(0, app.Store.Attachments.Single(a => a.S("title") == file).I("isDeleted"));
        Assert.Contains("Are you sure to delete this item?", await app.Run($"tap {BookingSteps.After(screen, "100%")}"));
        Assert.DoesNotContain(file, await app.Run("answer Yes"));
        Assert.Equal(1, app.Store.Attachments.Single(a => a.S("title") == file).I("isDeleted"));
    }

    [Fact]
    public async Task PreviousInspection_RefillsTheFormAsReference()
    {
        await app.NewBooking();
        await app.Run("tap Re-Inspection");
        await app.Run("tap \"Select a previous order\"");
        await app.Phone.WaitFor("Plush bear 30 cm");
        // Picking a previous order warns that the form will be overwritten. Yes fills it with that
        // order's booking number, reference, vendor and products.
        Assert.Contains("the order contents you entered will be covered", await app.Run("tap \"Plush bear 30 cm\""));
        await app.Run("answer Yes");
        var screen = await app.Phone.WaitFor("Plush bear brown");
        Assert.Contains("BK2501150001", screen);
        Assert.Contains("Internal Reference: PO-4471 spring", screen);
        Assert.Contains("Shenzhen Minghui Toys Factory", screen);
        Assert.Contains("Plush bear white", screen);
    }

    [Fact]
    public async Task SendCopyTo_ContactAddedPickedAndRemoved()
    {
        await app.NewBooking();
        await app.Run("tap \"+ Add a contact\"");
        await app.Phone.WaitFor("qa@demo.example.com");
        await app.Run("tap Add");
        await app.Run("type Email not-an-email");
        // The e-mail format is checked before anything is saved.
        Assert.Contains("Please enter a valid e-mail address.", await app.Run("tap Save"));
        var email = $"copy-{Guid.NewGuid().ToString("N")[..6]}@demo.example.com";
        await app.Run($"type Email {email}");
        await app.Run("tap Save");
        var contacts = await app.Phone.WaitFor(email);
        // A saved contact is added to the seeded account's contacts in the store.
        Assert.Contains(app.Store.Account("demo").A("contacts"), c => c.S("email") == email);

        var screen = await app.Run($"tap {email}");
        Assert.Contains("Send Report Only", screen);
        // The target after "Send Report Only" removes the contact from this booking only; it stays
        // in the contact list.
        Assert.Contains("Are you sure to delete this item?", await app.Run($"tap {BookingSteps.After(screen, "Send Report Only")}"));
        Assert.DoesNotContain(email, await app.Run("answer Yes"));

        await app.Run("tap \"+ Add a contact\"");
        contacts = await app.Phone.WaitFor(email);
        // Deleting from the contact popup removes the contact from the account. The server side
        // finishes later, so the test polls the store.
        Assert.Contains("Are you sure to delete this item?", await app.Run($"tap {BookingSteps.After(contacts, email)}"));
        await app.Run("answer Yes");
        await BookingSteps.Until(() => !app.Store.Account("demo").A("contacts").Any(c => c.S("email") == email));
        Assert.DoesNotContain(email, await app.Run("wait 1"));
    }
}
