using System.Globalization;

namespace CyleVia.PortalApp.Helpers;

/// <summary>
/// Single sampling plans for normal inspection (ISO 2859-1): the code letter from the lot size and
/// inspection level, then the sample size and acceptance number for an AQL.
/// </summary>
public static class AQLHelper
{
    private static readonly int[] LotMax = { 8, 15, 25, 50, 90, 150, 280, 500, 1200, 3200, 10000, 35000, 150000, 500000, int.MaxValue };

    // Code letter index (A=0 ... R=15) per lot size range, for levels S1, S2, S3, S4, I, II, III.
    private static readonly int[][] Letters =
    {
        new[] { 0, 0, 0, 0, 0, 0, 1 }, new[] { 0, 0, 0, 0, 0, 1, 2 }, new[] { 0, 0, 1, 1, 1, 2, 3 },
        new[] { 0, 1, 1, 2, 2, 3, 4 }, new[] { 1, 1, 2, 2, 2, 4, 5 }, new[] { 1, 1, 2, 3, 3, 5, 6 },
        new[] { 1, 2, 3, 4, 4, 6, 7 }, new[] { 1, 2, 3, 4, 5, 7, 8 }, new[] { 2, 2, 4, 5, 6, 8, 9 },
        new[] { 2, 3, 4, 6, 7, 9, 10 }, new[] { 2, 3, 5, 6, 8, 10, 11 }, new[] { 2, 3, 5, 7, 9, 11, 12 },
        new[] { 3, 4, 6, 8, 10, 12, 13 }, new[] { 3, 4, 6, 8, 11, 13, 14 }, new[] { 3, 4, 7, 9, 12, 14, 15 },
    };

    private static readonly int[] SampleSizes = { 2, 3, 5, 8, 13, 20, 32, 50, 80, 125, 200, 315, 500, 800, 1250, 2000 };

    private static readonly string[] Levels = { "S1", "S2", "S3", "S4", "I", "II", "III" };

    private static readonly double[] Aqls = { 0.010, 0.015, 0.025, 0.040, 0.065, 0.10, 0.15, 0.25, 0.40, 0.65, 1.0, 1.5, 2.5, 4.0, 6.5 };

    // Acceptance numbers along the table's diagonals, from the first Ac 0 diagonal on.
    private static readonly int[] DiagonalAc = { 0, -1, -2, 1, 2, 3, 5, 7, 10, 14, 21 };

    /// <summary>
    /// Sets sampleSize and allowing (the acceptance number) for a lot of quantity units. A level or
    /// AQL that is not in the tables leaves sampleSize as it is; an AQL of "Not Allowed" or 0 only
    /// takes the sample size of the code letter and allows nothing.
    /// </summary>
    public static void Calculate(int quantity, string aqlLevel, string aqlValue, ref int sampleSize, ref int allowing)
    {
        allowing = 0;
        var level = Array.IndexOf(Levels, (aqlLevel ?? "").ToUpperInvariant().Replace("GENERAL", "").Trim());
        if (level < 0 || quantity <= 0)
        {
            return;
        }

        var row = Letters[Array.FindIndex(LotMax, max => quantity <= max)][level];
        var col = -1;
        if (double.TryParse(aqlValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var aql) && aql > 0)
        {
            col = Array.FindIndex(Aqls, a => Math.Abs(a - aql) < 0.0001);
            if (col < 0)
            {
                return;
            }
        }

        if (col >= 0)
        {
            // Arrows: below the first diagonal use the first plan below; the up arrow uses the plan
            // above, the down arrow the plan below; past the last diagonal use the last plan above.
            var d = row + col - 14;
            if (d < 0 || d == 2)
            {
                row += d < 0 ? -d : 1;
            }
            else if (d == 1 || d >= DiagonalAc.Length)
            {
                row -= d == 1 ? 1 : d - DiagonalAc.Length + 1;
            }

            row = Math.Clamp(row, 0, SampleSizes.Length - 1);
            allowing = DiagonalAc[Math.Clamp(row + col - 14, 0, DiagonalAc.Length - 1)];
        }

        sampleSize = Math.Min(SampleSizes[row], quantity);
    }
}
