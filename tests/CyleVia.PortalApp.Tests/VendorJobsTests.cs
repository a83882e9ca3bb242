using System.Text.Json.Nodes;
using PortalServer;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>
/// Vendors: chosen for a booking in SelVendorView, and kept on the My Vendors page. Both lists page by the
/// server's 15, so each test adds 16 vendors of the demo company and deletes them afterwards.
/// </summary>
[Collection("app")]
public class VendorJobsTests(AppFixture app)
{
    /// <summary>
    /// Clones the seed vendor, giving each copy a fresh id and the names "{name} 01" to "{name}
    /// 16".
    /// </summary>
    List<JsonObject> AddVendors(string name)
    {
        var seed = app.Store.Factory("3c9e1f20-6b7a-4c3d-8e5f-a1b2c3d40001");
        var added = Enumerable.Range(1, 16).Select(n =>
        {
            var vendor = seed.DeepClone().AsObject();
            vendor["factoryID"] = Guid.NewGuid().ToString();
            vendor["factoryName"] = $"{name} {n:D2}";
            vendor["factoryName_En"] = $"{name} {n:D2}";
            return vendor;
        }).ToList();
        app.Store.Factories.AddRange(added);
        return added;
    }

    /// <summary>
    /// Rendering runs on the app's loop, which keeps it off the test thread.
    /// </summary>
    Task<string> Screen() => app.Phone.Loop.Invoke(app.Phone.Screen.Render);

    /// <summary>Fills EditVendorView; the address is left out when null.</summary>
    async Task<string> FillVendor(string name, string address)
    {
        // The edit form is treated as ready once its country list shows Vietnam.
        await app.Phone.WaitFor("Vietnam");
        await app.Run($"type \"Vendor name\" {name}");
        var screen = await app.Run("pick 2 China");
        await app.Run("pick 3 Zhejiang");
        await app.Run("pick 4 Ningbo");
        // A null address leaves the field empty, so Save's address check can be tested.
        if (address != null)
        {
            await app.Run($"type Address {address}");
        }

        await app.Run("type \"Contact name\" Chen Jie");
        await app.Run("type Tel +86 574 1234");
        await app.Run("type Email chen@sunrise.example");
        await app.Run("type Website www.sunrise.example");
        return await app.Run("tap Save");
    }

    /// <summary>
    /// Single throws unless exactly one stored vendor has this English name, so names are made
    /// unique per run.
    /// </summary>
    JsonObject Vendor(string name) => app.Store.Factories.Single(f => f.S("factoryName_En") == name);

    [Fact]
    public async Task VendorForBooking_PagedAddedEditedRemovedSearchedAndSelected()
    {
        var added = AddVendors("Popup pager");
        try
        {
            await app.NewBooking();
            await app.Run("tap \"Select a Vendor\"");
            // 16 added vendors plus the existing ones overflow the first page, so the seed vendor
            // only appears after "more...".
            var screen = await app.Phone.WaitFor("more...");
            Assert.Contains("Popup pager 16", screen);
            Assert.DoesNotContain("Shenzhen Minghui", screen);
            await app.Run("tap more...");
            await app.Phone.WaitFor("Shenzhen Minghui");

            var name = "Sunrise " + Guid.NewGuid().ToString("N")[..6];
            await app.Run("tap Add");
            // The first Save is refused for the missing address. The address is then typed and
            // Save tried again.
            Assert.Contains("Please enter the vendor's address.", await FillVendor(name, null));
            await app.Run("type Address 9 Harbour Road");
            await app.Run("tap Save");
            // The new row shows the name followed by city and country.
            Assert.Contains(name + " Ningbo, China", await app.Phone.WaitFor(name));
            Assert.Equal("9 Harbour Road", Vendor(name).S("address"));

            await app.Run("tap Edit");
            await app.Phone.WaitFor($"Vendor name: {name}");
            await app.Run($"type \"Vendor name\" {name} Ltd");
            await app.Run("tap Save");
            await app.Phone.WaitFor($"{name} Ltd");
            Assert.Equal("www.sunrise.example", Vendor($"{name} Ltd").S("website"));
            Assert.Contains("Are you sure to delete this item?", await app.Run("tap Remove"));
            await app.Run("answer Yes");
            // Until polls the rendered screen until the removed vendor's row is gone.
            await BookingSteps.Until(() => !Screen().Result.Contains(name));
            Assert.Equal(1, Vendor($"{name} Ltd").I("isDeleted"));

            await app.Run("type \"search Vendor\" Popup pager 07");
            await BookingSteps.Until(() => !Screen().Result.Contains("Popup pager 08"));
            // Tapping a search result selects it and returns to the booking form.
            Assert.Contains("Popup pager 07", await app.Run("tap \"Popup pager 07 Shenzhen\""));
            Assert.Contains("(o) First Inspection", await Screen());
        }
        finally
        {
            added.ForEach(f => f["isDeleted"] = 1);
        }
    }

    [Fact]
    public async Task MyVendors_ListedPagedSearchedAddedEditedAndDeleted()
    {
        var added = AddVendors("Page pager");
        // Only the local name is changed. The search and the later Vendor lookup use the English
        // name, which stays "Page pager 07".
        added[6]["factoryName"] = "Page pager 07 local";
        try
        {
            await app.Home(signedIn: true);
            await app.Run("tab Account");
            await app.Run("tap \"My Vendors\"");
            var screen = await app.Phone.WaitFor("more...");
            Assert.Contains("Page pager 16", screen);
            Assert.DoesNotContain("Shenzhen Minghui", screen);
            await app.Run("tap more...");
            await app.Phone.WaitFor("Shenzhen Minghui");

            await app.Run("tap \"Add Vendor\"");
            await app.Phone.WaitFor("Vietnam");
            Assert.Contains("Vendor name cannot be empty.", await app.Run("tap Save"));
            var name = "Harbour " + Guid.NewGuid().ToString("N")[..6];
            await FillVendor(name, "9 Harbour Road");
            Assert.Contains(name, await app.Phone.WaitFor(name));

            await app.Run("tap Edit");
            await app.Phone.WaitFor($"Vendor name: {name}");
            screen = await app.Run("tap \"Add Other Contact\"");
            // The number shown after "Other Contact" anchors the new contact's inputs. Offsets 1,
            // 2 and 4 get name, phone and email, and offset 3 is left empty.
            var remove = int.Parse(BookingSteps.After(screen, "Other Contact"));
            await app.Run($"type {remove + 1} Wang Fang");
            await app.Run($"type {remove + 2} +86 574 5678");
            await app.Run($"type {remove + 4} wang@sunrise.example");
            await app.Run("tap Save");
            // Two contacts: the one FillVendor typed and the one added here.
            await BookingSteps.Until(() => Vendor(name).A("contacts").Count == 2);
            Assert.Equal("wang@sunrise.example", Vendor(name).A("contacts")[1].S("email"));
            Assert.Equal("www.sunrise.example", Vendor(name).S("website"));

            await app.Run("tap Remove");
            // Answering No keeps the vendor listed.
            Assert.Contains(name, await app.Run("answer No"));
            await app.Run("tap Remove");
            await app.Run("answer Yes");
            await BookingSteps.Until(() => !Screen().Result.Contains(name));
            Assert.Equal(1, Vendor(name).I("isDeleted"));

            await app.Run("type \"search Vendor\" Page pager 07");
            await BookingSteps.Until(() => !Screen().Result.Contains("Page pager 08"));
            Assert.Contains("Page pager 07", await Screen());

            // Another country drops the old province and city; the local name stays.
            await app.Run("tap Edit");
            await app.Phone.WaitFor("City: Shenzhen");
            // Waiting for the form to finish loading ensures the country pick is made after the
            // saved province and city are in place.
            await BookingSteps.Until(() => !Screen().Result.Contains("(busy)"));
            await app.Run("pick 2 Vietnam");
            await app.Run("tap Remove");
            await app.Run("tap Save");
            await BookingSteps.Until(() => Screen().Result.Contains("Page pager 07 Vietnam"));
            var moved = Vendor("Page pager 07");
            // The country change resets province and city to -1, while the local name set at the
            // start is kept.
            Assert.Equal((-1, -1, "Page pager 07 local"), (moved.I("province"), moved.I("city"), moved.S("factoryName")));
        }
        finally
        {
            added.ForEach(f => f["isDeleted"] = 1);
        }
    }
}
