/*
 * Describes an item's packing from two bound strings, a pieces-per-unit ratio and a unit name. For
 * the units sets, packs and bags it builds a suffix such as " (6 pcs per pack)", using "pc" when
 * the ratio is 1. Any other unit name is returned as it stands.
 */
using System;
using System.Globalization;

using CyleVia.PortalApp.Helpers;

namespace CyleVia.PortalApp.Converters;

public class OrderItemUnitTextConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // A null or empty values array returns null rather than text.
        if (values == null || values.Length == 0)
        {
            return null;
        }

        string ratiostr = "";
        // If either string is null or blank, the result stays an empty string. values[1] is read
        // directly, so at least two values are required.
        if (values[0] != null && !string.IsNullOrWhiteSpace(values[0] as string)
            && values[1] != null && !string.IsNullOrWhiteSpace(values[1] as string))
        {
            string unitStr = values[1] as string;

            string ratioString = values[0] as string;
            int ratio = TextHelper.GetIntValue(ratioString, 1);

            // Passing true makes string.Compare ignore case, so "Sets" and "SETS" also match.
            if (string.Compare(unitStr, "sets", true) == 0)
            {
                if (ratio == 1)
                {
                    // For example, ratio text "1" with "sets" gives " (1 pc per set)", and "12"
                    // gives " (12 pcs per set)".
                    ratiostr = " (" + ratio.ToString() + " pc per set)";
                }
                else
                {
                    ratiostr = " (" + ratio.ToString() + " pcs per set)";
                }
            }
            else if (string.Compare(unitStr, "packs", true) == 0)
            {
                if (ratio == 1)
                {
                    ratiostr = " (" + ratio.ToString() + " pc per pack)";
                }
                else
                {
                    ratiostr = " (" + ratio.ToString() + " pcs per pack)";
                }
            }
            else if (string.Compare(unitStr, "bags", true) == 0)
            {
                if (ratio == 1)
                {
                    ratiostr = " (" + ratio.ToString() + " pc per bag)";
                }
                else
                {
                    ratiostr = " (" + ratio.ToString() + " pcs per bag)";
                }
            }
            else
            {
                // An unrecognised unit returns the unit text alone without the ratio, so "boxes"
                // stays "boxes".
                ratiostr = unitStr;
            }

        }

        return ratiostr;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
