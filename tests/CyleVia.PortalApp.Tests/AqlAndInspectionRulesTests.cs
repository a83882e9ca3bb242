/*
 * Unit tests for the sampling-plan calculation and the inspection display rules, run without the
 * device or the server. AQLHelper.Calculate takes a lot quantity, an inspection level and an AQL,
 * and writes its results into two ref ints. The tests seed those ints first, so the assertions
 * show which of them Calculate overwrites. InspectionHelper maps service type ids and running
 * status ids to names, decisions, default AQL settings and date text.
 */
using CyleVia.Portal.Common;
using CyleVia.PortalApp.Helpers;
using Xunit;

namespace CyleVia.PortalApp.Tests;

public class AqlAndInspectionRulesTests
{
    [Theory]
    [InlineData(500, "II", "2.5", 50, 3)]      // code letter H, plan in the table
    [InlineData(1000, "II", "4.0", 80, 7)]     // code letter J
    [InlineData(500, "II", "0.65", 80, 1)]     // down arrow: first plan below
    [InlineData(500, "II", "0.40", 32, 0)]     // up arrow: first plan above
    [InlineData(500, "II", "Not Allowed", 50, 0)]
    [InlineData(10, "III", "0.065", 10, 0)]    // plan larger than the lot: whole lot, nothing allowed
    [InlineData(3000, "S3", "4.0", 13, 1)]     // special level, code letter E
    public void Calculate_GivesTheSamplingPlan(int quantity, string level, string aql, int sampleSize, int allowing)
    {
        // Allowed starts at -1, so a case that left it unset would fail instead of passing as 0.
        int size = 0, allowed = -1;
        AQLHelper.Calculate(quantity, level, aql, ref size, ref allowed);
        // Comparing both results as one tuple shows the size and the allowed count together when
        // the test fails.
        Assert.Equal((sampleSize, allowing), (size, allowed));
    }

    [Fact]
    public void Calculate_UnknownLevelKeepsTheSampleSize()
    {
        // Both values are seeded. The unknown level "per" leaves the size at 7 but resets the
        // allowed count to 0.
        int size = 7, allowed = 3;
        AQLHelper.Calculate(500, "per", "2.5", ref size, ref allowed);
        Assert.Equal((7, 0), (size, allowed));
    }

    [Fact]
    public void ServiceTypeRules_UseTheServiceTypeIds()
    {
        Assert.Equal("Factory Audit", InspectionHelper.GetServiceTypeName((int)EnumServiceType.FA));
        Assert.Equal("Pre-Shipment Inspection", InspectionHelper.GetServiceTypeName((int)EnumServiceType.PSI));
        Assert.Equal("Lab Testing", InspectionHelper.GetServiceTypeName((int)EnumServiceType.Testing));
        // FA yields no PO text while PSI passes the PO through.
        Assert.Equal("", InspectionHelper.GetPoAndServiceInfo("PO-1", (int)EnumServiceType.FA));
        Assert.Equal("PO-1", InspectionHelper.GetPoAndServiceInfo("PO-1", (int)EnumServiceType.PSI));
        Assert.True(InspectionHelper.HasDecision((int)EnumServiceType.DPI));
        Assert.False(InspectionHelper.HasDecision((int)EnumServiceType.FA));
        // For CLS the decision text is upper-cased. For SA it is blanked, whatever its value.
        Assert.Equal("REJECTED", InspectionHelper.GetDecision("rejected", (int)EnumServiceType.CLS));
        Assert.Equal("", InspectionHelper.GetDecision("Approved", (int)EnumServiceType.SA));
    }

    [Theory]
    [InlineData((int)EnumInspRunningStatus.Draft, "Booking created")]
    [InlineData((int)EnumInspRunningStatus.AwaitingConfirmation, "Awaiting confirmation")]
    [InlineData((int)EnumInspRunningStatus.Scheduling, "Inspection scheduling")]
    [InlineData((int)EnumInspRunningStatus.Inspecting, "Inspecting")]
    [InlineData((int)EnumInspRunningStatus.ReportSending, "Report reviewing")]
    [InlineData((int)EnumInspRunningStatus.Completed, "Completed")]
    public void RunningStatusName_FollowsTheWorkflow(int status, string name)
    {
        // The other arguments are held at 0 and null so that only the status decides the name.
        Assert.Equal(name, InspectionHelper.GetRunningStatusNameForList(status, 0, null, null));
    }

    [Fact]
    public void InspectionDate_IsToBeConfirmedUntilScheduled()
    {
        var date = new DateTime(2026, 5, 1);
        // While the status is Scheduling the date ends in " TBC". Once the status is Inspecting
        // that suffix is gone.
        Assert.EndsWith(" TBC", InspectionHelper.ShowInspectionDateString(date, null, (int)EnumInspRunningStatus.Scheduling));
        Assert.DoesNotContain("TBC", InspectionHelper.ShowInspectionDateString(date, null, (int)EnumInspRunningStatus.Inspecting));
    }

    [Fact]
    public void AqlDefaults_ContainerLoadingUsesS3AndLevelsArePerItemOnlyWhenNotFixed()
    {
        // The first tuple element is the level item, and the last is the flag asserted true.
        var (level, _, _, _, custom) = InspectionHelper.SetInspectionAqlDefaultValue((int)EnumServiceType.CLS);
        Assert.Equal(("S3", true), (level.Value, custom));
        // The level's Id is a numeric string; CLS's default level is not a per-item level.
        Assert.False(InspectionHelper.IsAQLLevelPerItem(int.Parse(level.Id)));
        Assert.True(InspectionHelper.IsAQLLevelPerItem(49));
    }
}
