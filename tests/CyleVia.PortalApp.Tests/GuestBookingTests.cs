/*
 * Drives a guest through the booking page, from the New tab's "Book as Guest" entry, by sending
 * text commands through app.Run and reading back the rendered screen. The tests then check what
 * the shared store holds. OpenGuestBooking and Upload are the steps the tests share. Each test
 * opens a fresh booking page before touching it. The tests cover submitting a full booking,
 * validation messages that stop a submit or an upload, a declined or refused submit, folding the
 * segment cards, and leaving with unsaved edits. Names are made unique with a random suffix,
 * because the store is shared and is searched with Single.
 */
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using PortalServer;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>
/// Booking as a guest on EditGuestInspectionPage, reached from the New tab as a guest reaches it.
/// </summary>
[Collection("app")]
public class GuestBookingTests(AppFixture app)
{
    /// <summary>New tab, "Book as Guest", then the service's "Book" (Pre-Shipment Inspection's by default).</summary>
    async Task<string> OpenGuestBooking(string service = "Pre-Shipment Inspection")
    {
        await app.Home();
        await app.Run("tab New");
        // After picks, from the screen that tapping "Book as Guest" returns, the tap target that
        // follows the row ending in "] " plus the service name; the opening comment calls it the
        // service's own Book button.
        await app.Run($"tap {BookingSteps.After(await app.Run("tap \"Book as Guest\""), $"] {service}")}");
        // Seeing "+ Add a contact" means the page has finished loading. The returned screen text
        // is what the tests use for the title check and for Chevron.
        return await app.Phone.WaitFor("+ Add a contact");
    }

    async Task<string> Upload(string name)
    {
        // The file content starts with the PDF header and carries the name, so every upload has
        // different content. The file sits in the temp folder and is not removed.
        var path = Path.Combine(Path.GetTempPath(), name);
        await File.WriteAllTextAsync(path, "%PDF-1.4 " + name);
        await app.Run("tap \"Upload a file\"");
        await app.Run($"file {path}");
        // The method waits, with a limit of 10, for the upload to show "100%", and returns that
        // screen so callers can check the file name on it.
        return await app.Phone.WaitFor("100%", 10);
    }

    /// <summary>
    /// Single throws when no attachment has the title, or when several do. This is why attachment
    /// names below are built from the random company suffix.
    /// </summary>
    JsonObject Attachment(string title) => app.Store.Attachments.Single(a => a.S("title") == title);

    [Fact]
    public async Task GuestBooking_SubmitsEverythingEnteredAndTheServerHoldsIt()
    {
        Assert.Contains("Pre-Shipment Inspection Guest Booking", await OpenGuestBooking());
        // Eight hex characters of a new Guid make the name unique, so the booking can be found
        // with Single further down. company[5..] drops the five-character prefix and keeps those
        // eight characters.
        var company = "Acme " + Guid.NewGuid().ToString("N")[..8];
        await app.Run($"type \"Your Company Name\" {company}");
        await app.Run("type \"Your Name\" Ann Guest");
        await app.Run("type \"Your Email\" ann@example.com");
        // The shipment date field is addressed by the default it shows, three days after the
        // current UTC+8 time. After it is retyped, the plain "date" target on the next line
        // reaches the inspection date field, as the assertions on both dates show.
        await app.Run($"type \"date {DateTime.UtcNow.AddHours(8).AddDays(3):yyyy-MM-dd}\" 2030-01-20");
        await app.Run("type date 2030-01-10");

        await app.Run("tap \"Enter the vendor\"");
        await app.Phone.WaitFor("Vietnam");
        await app.Run("type \"Vendor name\" Shenzhen Toys");
        await app.Run("pick China China");
        await app.Run("pick Guangdong Guangdong");
        await app.Run("pick Dongguan Shenzhen");
        await app.Run("type Address 1 Factory Road");
        await app.Run("type \"Contact name\" Li Wei");
        await app.Run("type Tel 0755-1234");
        await app.Run("type Email li@factory.example");
        Assert.Contains("Shenzhen Toys", await app.Run("tap Save"));

        var removed = $"drop-{company[5..]}.pdf";
        Assert.Contains(removed, await Upload(removed));
        // An uploaded attachment is stored at once with isDeleted 0, before the booking is
        // submitted.
        Assert.Equal(0, Attachment(removed).I("isDeleted"));
        Assert.Contains("Are you sure to delete this item?", await app.Run("tap Remove"));
        Assert.DoesNotContain(removed, await app.Run("answer Yes"));
        // Removing the attachment after the Yes answer keeps its record in the store and sets
        // isDeleted to 1, while the page stops listing it.
        Assert.Equal(1, Attachment(removed).I("isDeleted"));
        var kept = $"spec-{company[5..]}.pdf";
        await Upload(kept);

        await app.Run("tap \"+ Add a country\"");
        await app.Phone.WaitFor("Germany");
        await app.Run("tap Germany");
        await app.Run("tap \"+ Add a product\"");
        await app.Run("type \"Product name\" Teddy bear");
        await app.Run("type \"PO number\" PO-77");
        await app.Run("type Quantity 500");
        // A quantity of 500 leads the product card to show a sample size of 50.
        Assert.Contains("Sample Size: 50", await app.Run("tap Save"));
        await app.Run("tap \"+ Add a contact\"");
        await app.Run("type Email boss@acme.example");
        Assert.Contains("boss@acme.example", await app.Run("tap Save"));

        Assert.Contains("Are you sure to submit?", await app.Run("tap Submit"));
        await app.Run("answer Yes");
        Assert.Contains("Thank you. We have received your request.", await app.Phone.WaitFor("Submitted successfully"));
        // Tapping OK on the success message closes the booking page.
        Assert.DoesNotContain("Guest Booking", await app.Run("tap OK"));

        // The guest's company name is the only link from this test to its stored booking.
        var booking = app.Store.Inspections.Single(i => i["guest"].S("companyName") == company);
        Assert.Equal((10000, "Shenzhen Toys", "Germany", "Teddy bear"),
            (booking.I("runningStatus"), booking.S("factoryName"), booking.S("destinationCountryName_En"), booking.S("productName")));
        Assert.Equal((new DateTime(2030, 1, 10), new DateTime(2030, 1, 20)), (booking.D("inspectionDate"), booking.D("shipmentDate")));
        // The e-mail typed in "Your Email" becomes the first guest contact, while the "Send Copy
        // To" contact is found in otherInfo.
        Assert.Equal("ann@example.com", booking["guest"]["contacts"][0].S("Email"));
        Assert.Contains("boss@acme.example", booking.S("otherInfo"));
        // The kept file is tied to the new booking through inspectionId and is still not deleted.
        Assert.Equal((booking.S("id"), 0), (Attachment(kept).S("inspectionId"), Attachment(kept).I("isDeleted")));
    }

    [Fact]
    public async Task GuestBooking_ValidationMessagesStopTheSubmitAndTheUpload()
    {
        await OpenGuestBooking();
        // Only the inspection date is typed here. It falls after the default shipment date, so the
        // message appears as soon as the date is typed.
        Assert.Contains("The shipment date must be later than the inspection date.", await app.Run("type date 2030-01-10"));
        var invalid = await app.Run("tap Submit");
        Assert.Contains("Some field values are invalid, please check and submit again.", invalid);
        // While any field is invalid, Submit shows the error and not the confirmation question.
        Assert.DoesNotContain("Are you sure to submit?", invalid);
        await app.Run("answer ok");

        var notes = Path.Combine(Path.GetTempPath(), "guest-notes.txt");
        await File.WriteAllTextAsync(notes, "notes");
        await app.Run("tap \"Upload a file\"");
        await app.Run($"file {notes}");
        // A .txt file is refused before any upload; the message lists jpg, png and pdf.
        Assert.Contains("The file format can only be jpg, png, pdf", await app.Phone.WaitFor("file format", 10));
        await app.Run("answer ok");

        await app.Run("tap \"+ Add a contact\"");
        Assert.Contains("Please input email", await app.Run("tap Save"));

        // A second page is opened for another service, whose "Other quantity" field turns down the
        // value 300.
        await OpenGuestBooking("Container Loading Supervision");
        Assert.Contains("The total value can only be an integer.", await app.Run("type \"Other quantity\" 300"));
        Assert.Contains("Some field values are invalid, please check and submit again.", await app.Run("tap Submit"));
    }

    [Fact]
    public async Task GuestBooking_DeclinedOrRefusedSubmitStaysOnThePage()
    {
        await OpenGuestBooking();
        // The count taken before submitting shows that neither the declined submit nor the refused
        // one adds a booking.
        var count = app.Store.Inspections.Count;
        Assert.Contains("Are you sure to submit?", await app.Run("tap Submit"));
        Assert.Contains("Guest Booking", await app.Run("answer No"));
        Assert.Equal(count, app.Store.Inspections.Count);

        await app.Run("tap Submit");
        await app.Run("answer Yes");
        // The empty company name is reported only after the submit is confirmed, and the page
        // stays open.
        Assert.Contains("Please enter your company name.", await app.Phone.WaitFor("company name"));
        Assert.Contains("Guest Booking", await app.Run("answer ok"));
        Assert.Equal(count, app.Store.Inspections.Count);
    }

    /// <summary>The number of a card's chevron, shown right after the card's title.</summary>
    static string Chevron(string screen, string title) =>
        (int.Parse(Regex.Match(screen, $@"\[(\d+)\] {title}\r?\n").Groups[1].Value) + 1).ToString();

    [Fact]
    public async Task SegmentCards_CollapseAndExpandEachAndAll()
    {
        // Chevron returns the number right after the card title's; for "[7] General Info" it
        // returns "8". Tapping that chevron folds General Info alone, so Product Name stays
        // visible.
        var screen = await app.Run($"tap {Chevron(await OpenGuestBooking(), "General Info")}");
        Assert.DoesNotContain("Your Company Name", screen);
        Assert.Contains("Product Name", screen);
        Assert.Contains("Your Company Name", await app.Run($"tap {Chevron(screen, "General Info")}"));

        screen = await app.Run("tap \"Collapse All\"");
        Assert.DoesNotContain("Your Company Name", screen);
        Assert.DoesNotContain("Product Name", screen);
        Assert.DoesNotContain("Send Copy To", screen);
        screen = await app.Run("tap \"Expand All\"");
        Assert.Contains("Your Company Name", screen);
        Assert.Contains("Send Copy To", screen);

        await app.Run("tap \"Collapse All\"");
        // After Collapse All, tapping a card's title opens that card alone.
        screen = await app.Run("tap \"Product Details\"");
        Assert.Contains("Product Name", screen);
        Assert.DoesNotContain("Your Company Name", screen);

        // A card's header row folds it too.
        screen = await OpenGuestBooking("Factory Audit");
        // The header tap target is taken as the chevron's number plus one.
        var header = int.Parse(Chevron(screen, "Product and Audit Requirement")) + 1;
        Assert.DoesNotContain("Audit Requirements", await app.Run($"tap {header}"));
    }

    [Fact]
    public async Task Leaving_AsksToSaveOrDiscard()
    {
        await OpenGuestBooking();
        await app.Run("type \"Your Company Name\" Left Co");
        // Tapping back with a typed value asks whether to save or discard. Cancel keeps the page
        // and the typed value.
        Assert.Contains("You have unsaved changes, whether to save or discard", await app.Run("tap <"));
        Assert.Contains("Your Company Name: Left Co", await app.Run("answer Cancel"));
        await app.Run("tap <");
        // Choosing Save starts the same submit confirmation as the Submit button; answering No
        // leaves the page open.
        Assert.Contains("Are you sure to submit?", await app.Run("answer Save"));
        await app.Run("answer No");

        await app.Run("tap <");
        var screen = await app.Run("answer Discard");
        Assert.DoesNotContain("Guest Booking", screen);
        Assert.Contains("Book as Guest", screen);
        // Discard returns to the screen with "Book as Guest" and stores no booking under the typed
        // company name.
        Assert.DoesNotContain(app.Store.Inspections, i => i["guest"].S("companyName") == "Left Co");
    }
}
