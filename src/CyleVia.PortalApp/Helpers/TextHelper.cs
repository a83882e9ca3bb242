/*
 * Static text utilities for display: HTML escaping and tag stripping, truncation to an approximate
 * byte width, pipe-delimited path formatting, English dates and month names, file sizes, lenient
 * int parsing and URL escaping. Most object overloads turn null (several also DBNull) into an
 * empty or fallback result, then call ToString and delegate to the string overload. The two
 * truncation helpers catch any exception, report it through SendSentryException and return an
 * empty string. GetShortMonth and ShowFileSize rely on ValidataionHelper for their input checks,
 * and the char-splitting ShowFullPathName joins its result through ListToString.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Sentry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace CyleVia.PortalApp.Helpers
{
  public class TextHelper
  {
    public static string ConvertHtmlToText(object val)
    {
      if (val == null)
      {
        return string.Empty;
      }

      return ConvertHtmlToText(val.ToString());
    }

        public static string ConvertHtmlToText(string val)
        {
            if (string.IsNullOrEmpty(val))
            {
                return string.Empty;
            }

            // Quotes and angle brackets are escaped before newlines become <br />; in the reverse
            // order the inserted tags would themselves be escaped to &lt;br /&gt;.
            val = val.Replace("'", "&#39;");
            val = val.Replace("\"", "&quot;");
            val = val.Replace("<", "&lt;");
            val = val.Replace(">", "&gt;");
            // Replace works on non-overlapping pairs from the left, so three spaces become
            // "&nbsp;&nbsp; " with the third space kept as is.
            val = val.Replace("  ", "&nbsp;&nbsp;");
            val = val.Replace("\n", "<br />");
            val = val.Replace("\x02", "&#8205;");
            return val;
        }

        /// <summary>
        /// Deletes everything from a &lt; to the next &gt;, then turns &amp;nbsp; into spaces;
        /// other entities stay encoded.
        /// </summary>
        public static String ClearHtml(String str)
        {
            String _str = str;
            Regex rg = new Regex("<[^>]+>|</[^>]+>");
            _str = rg.Replace(_str, "").Replace("&nbsp;", " ");
            return _str;
        }

    /// <summary>
    /// DBNull is treated like null here, unlike the object overload of ConvertHtmlToText.
    /// </summary>
    public static string ShortTitle(object val, int byteLen)
    {
      if (val == null || val == DBNull.Value)
      {
        return string.Empty;
      }

      return ShortTitle(val.ToString(), byteLen);
    }

    /// <summary>
    /// Shortens to roughly byteLen display bytes, counting a character above code 255 as two and
    /// any other as one, and appends "..." when text is cut. Example: "abcdefghij" with byteLen 6
    /// gives resultStr "abcdefg", the loop ends with i = 6 and byteLen 6, the later decrement makes
    /// byteLen 5, and the result is "abcde...".
    /// </summary>
    public static string ShortTitle(string str, int byteLen)
    {
      try
      {
        if (string.IsNullOrWhiteSpace(str))
        {
          return "";
        }

        // Fast path: even if every character counted double it would fit, so the string is
        // returned untouched, e.g. 3 characters with byteLen 6.
        if ((str.Length * 2) <= byteLen)
        {
          return str;
        }

        // At most byteLen + 1 characters are kept. The byteLen > strLen test below then returns
        // the whole string when it is shorter than the reduced budget: 5 plain characters with
        // byteLen 6 come back unchanged.
        string resultStr = str.Substring(0, str.Length < byteLen + 1 ? str.Length : byteLen + 1);
        var strLen = resultStr.Length;

        int i = 0;
        // Each wide character lowers byteLen by one, which also tightens the loop bound. Ten
        // characters above 255 with byteLen 6 stop at i = 3 with byteLen 3, and the later
        // decrement leaves two characters before the "...".
        for (; i < byteLen && i < strLen; i++)
        {
          if (resultStr[i] > 255)
          {
            byteLen--;
          }
        }

        // Reached when the last character examined was wide and pushed byteLen one below the loop
        // index; the cut then uses i characters.
        if (byteLen < i)
        {
          byteLen = i;
          return resultStr.Substring(0, byteLen) + "...";
        }

        if (byteLen > strLen)
        {
          return str;
        }

        // Drops one more character so the kept text is one shorter than the budget; a budget of 1
        // is not reduced to 0.
        if (byteLen > 1)
        {
          byteLen--;
        }

        return resultStr.Substring(0, byteLen) + "...";
      }
      catch (Exception ex)
      {
        SendSentryException(ex);

        return "";
      }
    }

    /// <summary>
    /// Same algorithm as ShortTitle, but only null or empty input returns early, so a
    /// whitespace-only string goes through truncation.
    /// </summary>
    public static string ShortNoTitle(string str, int byteLen)
    {
      try
      {
        if (string.IsNullOrEmpty(str))
        {
          return "";
        }

        if ((str.Length * 2) <= byteLen)
        {
          return str;
        }

        string resultStr = str.Substring(0, str.Length < byteLen + 1 ? str.Length : byteLen + 1);
        var strLen = resultStr.Length;
        int i = 0;
        for (; i < byteLen && i < strLen; i++)
        {
          if (resultStr[i] > 255)
          {
            byteLen--;
          }
        }

        if (byteLen < i)
        {
          byteLen = i;
          return resultStr.Substring(0, byteLen) + "...";
        }

        if (byteLen > strLen)
        {
          return str;
        }

        if (byteLen > 1)
        {
          byteLen--;
        }

        return resultStr.Substring(0, byteLen) + "...";
      }
      catch (Exception ex)
      {
        SendSentryException(ex);
        return "";
      }
    }

    /// <summary>
    /// Splits on spliter, drops blank segments, and with duplicateFilter keeps only the first
    /// occurrence of each segment before joining with replaceSpliter. Example: "|A|B|A|" with '|'
    /// and " &gt; " gives "A &gt; B" when filtering and "A &gt; B &gt; A" otherwise.
    /// </summary>
    public static string ShowFullPathName(object val, char spliter, string replaceSpliter, bool duplicateFilter = true)
    {
      if (val == null)
        return string.Empty;

      string valStr = val.ToString();
      if (string.IsNullOrEmpty(valStr))
        return string.Empty;

      var strArray = valStr.Split(spliter);
      IList<string> strList = new List<string>();
      foreach (var str in strArray)
      {
        if (!string.IsNullOrWhiteSpace(str))
        {
          if ((duplicateFilter && !strList.Contains(str)) || !duplicateFilter)
          {
            strList.Add(str);
          }
        }
      }

      return ListToString(strList.ToList(), replaceSpliter);
    }

        /// <summary>
        /// Null or empty input is returned as is, not as an empty string. With filtering, every
        /// kept segment is followed by a space, so "|A|B|A|" gives "A B " with a trailing space. An
        /// empty segment from doubled pipes is kept once. Without filtering, each inner pipe simply
        /// becomes a space.
        /// </summary>
        public static string ShowFullPathName(string val, bool duplicateFilter = false)
        {
            if (string.IsNullOrEmpty(val)) return val;

            string retValue = val.Trim('|');
            if (duplicateFilter)
            {
                string[] strArray = retValue.Split('|');
                retValue = string.Empty;
                IList<string> strList = new List<string>();
                foreach (var str in strArray)
                {
                    if (!strList.Contains(str))
                    {
                        strList.Add(str);
                        retValue += str + " ";
                    }
                }
                return retValue;
            }

            return retValue.Replace("|", " ");
        }

    public static string ShowFullPathName(object val, string replaceVal)
    {
      if (val == null)
      {
        return string.Empty;
      }

      string valStr = val.ToString();
      if (string.IsNullOrWhiteSpace(valStr))
      {
        return string.Empty;
      }

      // Empty inner segments survive, so "|A||B|" with "/" gives "A//B".
      return valStr.Trim('|').Replace("|", replaceVal);
    }

    public static string ShowFullPathName(string val, string replaceVal)
    {
      if (string.IsNullOrWhiteSpace(val))
      {
        return "";
      }

      // Trimming start and end separately matches Trim('|'), so a string gives the same result as
      // the object overload.
      return val.TrimStart('|').TrimEnd('|').Replace("|", replaceVal);
    }

    /// <summary>
    /// Appends sign after each non-null item, then removes the final sign: [1, null, 2] builds
    /// "1,2," and returns "1,2". An empty or all-null list gives an empty string.
    /// </summary>
    public static string ListToString<T>(List<T> list, string sign = ",")
    {
      string val = "";
      foreach (var item in list)
      {
        if (item != null)
        {
          val = val + item.ToString() + sign;
        }
      }

      if (!string.IsNullOrWhiteSpace(val))
      {
        // When val is exactly one sign, as with a single item whose text is empty, the length test
        // fails and the lone separator is returned.
        if (val.Length - sign.Length > 0)
        {
          val = val.Substring(0, val.Length - sign.Length);
        }
      }

      return val;
    }

    public static string ShowDateEn(object val, string replaceVal = "", bool isSimpleFormat = false)
    {
      if (val == null)
      {
        return replaceVal;
      }

      string valStr = val.ToString();
      if (string.IsNullOrEmpty(valStr))
      {
        return replaceVal;
      }

      // TryParse uses the current culture; unparseable text and DateTime.MinValue both give
      // replaceVal.
      DateTime dt = DateTime.MinValue;
      if (!DateTime.TryParse(valStr, out dt) || dt == DateTime.MinValue)
      {
        return replaceVal;
      }

      return ShowDateEn(dt, isSimpleFormat);
    }

    public static string ShowDateEn(DateTime? dt, bool isSimpleFormat = false)
    {
      // A null DateTime? gives an empty string, not a caller-supplied fallback.
      if (dt == null)
      {
        return string.Empty;
      }

      return ShowDateEn(dt.Value, isSimpleFormat);
    }

    public static string ShowDateEn(DateTime dt, bool isSimpleFormat = false)
    {
      int month = dt.Month;
      string month_engDisplay = string.Empty;
      switch (month)
      {
        case 1: month_engDisplay = isSimpleFormat ? "Jan." : "January"; break;
        case 2: month_engDisplay = isSimpleFormat ? "Feb." : "February"; break;
        case 3: month_engDisplay = isSimpleFormat ? "Mar." : "March"; break;
        case 4: month_engDisplay = isSimpleFormat ? "Apr." : "April"; break;
        case 5: month_engDisplay = isSimpleFormat ? "May." : "May"; break;
        case 6: month_engDisplay = isSimpleFormat ? "Jun." : "June"; break;
        case 7: month_engDisplay = isSimpleFormat ? "Jul." : "July"; break;
        case 8: month_engDisplay = isSimpleFormat ? "Aug." : "August"; break;
        case 9: month_engDisplay = isSimpleFormat ? "Sep." : "September"; break;
        case 10: month_engDisplay = isSimpleFormat ? "Oct." : "October"; break;
        case 11: month_engDisplay = isSimpleFormat ? "Nov." : "November"; break;
        case 12: month_engDisplay = isSimpleFormat ? "Dec." : "December"; break;
      }

      // Day 5 of month 3 renders as "5 March" followed by the year in the full format, and as
      // "Mar. 5," followed by the year in the simple format.
      if (!isSimpleFormat)
      {
        return string.Format("{0} {1} {2}", dt.Day, month_engDisplay, dt.Year);
      }
      else
      {
        return string.Format("{0} {1}, {2}", month_engDisplay, dt.Day, dt.Year);
      }
    }

    public static string GetShortMonth(object month)
    {
      // The IsDecimal gate accepts "3.0", but GetIntValue cannot parse it as an int and returns 0,
      // so such input falls to the default case. Any number outside 1 to 12 also gives an empty
      // string.
      if (month != null && ValidataionHelper.IsDecimal(month.ToString()))
      {
        switch (GetIntValue(month))
        {
          case 1: return "Jan";
          case 2: return "Feb";
          case 3: return "Mar";
          case 4: return "Apr";
          case 5: return "May";
          case 6: return "Jun";
          case 7: return "Jul";
          case 8: return "Aug";
          case 9: return "Sep";
          case 10: return "Oct";
          case 11: return "Nov";
          case 12: return "Dec";
          default:
            break;
        }
      }

      return string.Empty;
    }

    public static string ShowFullPathFirstName(string val)
    {
      if (string.IsNullOrEmpty(val))
      {
        return val;
      }

      // Only leading pipes are removed, so "|A|B" gives "A" and a string of only pipes gives an
      // empty string; null or empty input is returned unchanged.
      val = val.TrimStart('|');
      string[] valArr = val.Split('|');
      return valArr[0];
    }

    public static string ShowFullPathLastName(string val, bool showParentPathWhenEmpty = false)
    {
      if (string.IsNullOrEmpty(val))
      {
        return val;
      }

      // "A|B| |" trims to "A|B| ". With showParentPathWhenEmpty the backward walk skips the blank
      // last segment and returns "B"; without it, the result is " ".
      val = val.Trim('|');
      string[] valArr = val.Split('|');
      if (showParentPathWhenEmpty)
      {
        for (int i = valArr.Length - 1; i >= 0; i--)
        {
          if (!string.IsNullOrWhiteSpace(valArr[i]))
          {
            return valArr[i];
          }
        }

        return string.Empty;
      }
      else
      {
        return valArr[valArr.Length - 1];
      }
    }

    public static string EncodeUrl(object val)
    {
      if (val == null)
      {
        return string.Empty;
      }

      // HttpUtility.UrlEncode writes spaces as '+'.
      return HttpUtility.UrlEncode(val.ToString());
    }

    /// <returns>默认单位为Bytes,自动运算转换到K、M</returns>
    public static string ShowFileSize(object fileSize)
    {
      // Null, DBNull, or text that is not digits only gives "0" without a unit. IsInt is called
      // without negatives, so a minus sign is rejected. A digit string beyond the long range still
      // reaches long.Parse, which throws.
      if (fileSize == null || fileSize == DBNull.Value)
      {
        return "0";
      }

      string fileStr = fileSize.ToString();
      if (!ValidataionHelper.IsInt(fileStr))
      {
        return "0";
      }

      return ShowFileSize(long.Parse(fileStr));
    }

    /// <returns>默认单位为Bytes,自动运算转换到K、M</returns>
    public static string ShowFileSize(long fileSize)
    {
      // Above 1,048,576 bytes the size is shown in M, rounded up to two decimals: 1,500,000 gives
      // 150,000,000 / 1,048,576 ≈ 143.05, ceiling 144, so "1.44 M". From 1024 up to exactly
      // 1,048,576 integer division truncates to whole K, so 1536 gives "1 K" and 1,048,576 gives
      // "1024 K". The final ToString follows the current culture's decimal separator.
      int standardUnit = 1024;

      if (fileSize > standardUnit * standardUnit)
      {
        return (Math.Ceiling(decimal.Parse((100 * fileSize).ToString(), new System.Globalization.CultureInfo("en-US", true)) / (standardUnit * standardUnit)) / 100).ToString() + " M";
      }
      else if (fileSize >= standardUnit)
      {
        return (fileSize / standardUnit).ToString() + " K";
      }
      else
      {
        return fileSize.ToString() + " B";
      }
    }

    /// <returns>自动运算将长整型文件大小以KB为单位转换为MB</returns>
    public static string CovertKB2MB(long fileSize)
    {
      int standardUnit = 1024;

      if (fileSize > 0)
      {
        // Rounds up to two decimals: 1500 gives 150,000 / 1024 ≈ 146.48, ceiling 147, so "1.47".
        // Zero or negative input returns "0".
        return (Math.Ceiling(decimal.Parse((100 * fileSize).ToString()) / (standardUnit)) / 100).ToString();
      }

      return "0";
    }

    public static int GetIntValue(object intValue, int replaceVal = 0)
    {
      if (intValue == null || intValue == DBNull.Value)
      {
        return replaceVal;
      }

      string val = intValue.ToString();
      if (string.IsNullOrWhiteSpace(val))
      {
        return replaceVal;
      }

      // int.MinValue doubles as the failure marker, so that exact value is also answered with
      // replaceVal. Non-integers such as "2.5" fail TryParse and give replaceVal too.
      int value = int.MinValue;
      if (!int.TryParse(val, out value) || value == int.MinValue)
      {
        return replaceVal;
      }

      return value;
    }

    public static string FormatLocation(string locationFullName, string locationFullNameEn, bool chsOrEn)
    {
      string result = string.Empty;
      string[] locationArr = null;
      // When chsOrEn is true, up to the first two segments are joined with spaces but the last
      // segment is never included: "A|B|C|D" and "A|B|C" give "A B", "A|B" gives "A", and a single
      // segment gives an empty string. Empty segments are removed by the split options.
      if (chsOrEn)
      {
        if (string.IsNullOrWhiteSpace(locationFullName))
        {
          return string.Empty;
        }

        locationArr = locationFullName.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < locationArr.Length - 1; i++)
        {
          result = result + locationArr[i] + " ";

          if (i >= 1)
          {
            break;
          }
        }

        result = result.Trim();
      }
      else
      {
        if (string.IsNullOrWhiteSpace(locationFullNameEn))
        {
          return string.Empty;
        }

        locationArr = locationFullNameEn.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
        // Only indexes 0 and 1 are used, appended in reverse, so "A|B|C" gives "B, A, " and is
        // trimmed to "B, A"; a single segment gives "A".
        for (int i = locationArr.Length - 1; i >= 0; i--)
        {
          if (i < 2)
          {
            result = result + locationArr[i] + ", ";
          }
        }

        result = result.TrimEnd().TrimEnd(',');
      }

      return result;
    }

    /// <summary>
    /// 字节转字节流
    /// </summary>
    public static System.IO.Stream BytesToStream(byte[] bytes)
    {
      // The MemoryStream wraps the given array directly, starts at position 0 and cannot grow
      // beyond it.
      System.IO.Stream stream = new System.IO.MemoryStream(bytes);
      return stream;
    }

    public static string ClearHtmlAndEscapeCharacter(string str)
    {
      // Decodes &#39; and &nbsp; before stripping tags, the reverse of ClearHtml's order. Other
      // entities such as &lt; stay encoded, so escaped brackets are not removed as tags.
      str = str.Replace("&#39;", "'").Replace("&nbsp;", " ");

      string result = str;
      Regex rg = new Regex("<[^>]+>|</[^>]+>");
      result = rg.Replace(result, "");
      return result;
    }

    public static string GetUrlTextProcessSymbol(string str)
    {
      if (string.IsNullOrWhiteSpace(str))
      {
        return "";
      }

      // Percent signs must be encoded first; otherwise each % produced by the later replacements
      // would be encoded again, turning a space into %2520. Only these eight characters are
      // escaped.
      str = str.Replace("%", "%25").Replace("+", "%2B").Replace(" ", "%20").Replace("/", "%2F").Replace("?", "%3F").Replace("#", "%23").Replace("&", "%26").Replace("=", "%3D");

      return str;
    }

    /// <summary>
    /// 处理文本框输出的各种标签
    /// </summary>
    public static string ConvertTextOutput(string inputString)
    {
      if (!string.IsNullOrEmpty(inputString))
      {
        // Undoes most of ConvertHtmlToText after trimming; &#39; and the \x02 entity stay as they
        // are. Because &lt; and &gt; are decoded before the <br> forms are matched, an escaped
        // &lt;br&gt; also becomes a newline.
        inputString = inputString.Trim();
        inputString = inputString.Replace("&quot;", "\"");
        inputString = inputString.Replace("&lt;", "<");
        inputString = inputString.Replace("&gt;", ">");
        inputString = inputString.Replace("&nbsp;", " ");
        inputString = inputString.Replace("<br>", "\n");
        inputString = inputString.Replace("<br />", "\n");
        inputString = inputString.Replace("<br/>", "\n");

        return inputString;
      }

      return "";
    }

    public static void SendSentryException(Exception ex, string tag = "")
    {
      // Attaches four tags, each cut to 200 characters by GetSentryTagStr; an empty or whitespace
      // tag argument is recorded as "notTag=1".
      SentrySdk.CaptureException(ex, scope =>
            {
              scope.SetTag("error.tag", GetSentryTagStr(string.IsNullOrWhiteSpace(tag) ? "notTag=1" : tag));
              scope.SetTag("error.stacktrace", GetSentryTagStr(ex.StackTrace ?? ""));
              scope.SetTag("error.source", GetSentryTagStr(ex.Source ?? ""));
              scope.SetTag("error.targetsite", GetSentryTagStr(ex.TargetSite == null ? "" : ex.TargetSite.ToString()));
            });
    }

    public static string GetSentryTagStr(string str)
    {
      if (string.IsNullOrWhiteSpace(str))
      {
        return "";
      }

      // Null or whitespace maps to an empty string, and longer text keeps its first 200
      // characters.
      if (str.Length > 200)
      {
        return str.Substring(0, 200);
      }

      return str;
    }
  }
}
