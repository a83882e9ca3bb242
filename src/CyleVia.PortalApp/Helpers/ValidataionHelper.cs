/*
 * Input validators built on regular expressions and parsing, covering digits-only numbers,
 * optionally signed integers, en-US dates, hyphenated GUID-shaped strings, delimited digit lists,
 * e-mail addresses and decimals. Every check returns false for null or empty input, except the
 * IsIntArrayString overload taking ignoreEmpty, which returns that flag instead. Each call
 * constructs a new Regex.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CyleVia.PortalApp.Helpers
{
  public class ValidataionHelper
  {
    public static bool IsNumber(string val)
    {
      if (string.IsNullOrEmpty(val))
      {
        return false;
      }

      // [0-9] limits this to ASCII digits, whereas \d in IsInt also matches other Unicode decimal
      // digits.
      Regex rg = new Regex(@"^[0-9]+$");
      Match match = rg.Match(val);
      return match.Success;
    }

    public static bool IsInt(string val)
    {
      return IsInt(val, false);
    }
        /// <summary>
        ///  可带负号
        /// </summary>
        /// <param name="val"></param>
        /// <param name="includedNagative">是否包涵负数</param>
        public static bool IsInt(string val,bool includedNagative=false)
        {
            if (string.IsNullOrWhiteSpace(val))
                return false;

            // With negatives allowed, "-12" passes while "+12" and "1.0" fail; without, only
            // unsigned digit runs pass.
            string regexStr = includedNagative ? @"^((-?\d+)|(0+))$" : @"^\d+$";
            Regex rg = new Regex(regexStr);
            return rg.IsMatch(val);
        }

    public static bool IsDateTime(string val)
    {
      if (string.IsNullOrEmpty(val))
      {
        return false;
      }

      if (string.IsNullOrWhiteSpace(val))
      {
        return false;
      }

      DateTime dt;
      // Parses with en-US rules, so "03/04" means March 4. Dates in 1990 or earlier are rejected.
      return (DateTime.TryParse(val, new CultureInfo("en-US", true), DateTimeStyles.None, out dt) && dt.Year > 1990);
    }

    public static bool IsGuid(string str)
    {
      if (string.IsNullOrEmpty(str))
      {
        return false;
      }

      // Checks only the 8-4-4-4-12 hyphenated layout; letters are not limited to hex digits, and
      // braces are not accepted.
      Regex rg = new Regex(@"^[0-9a-zA-z]{8}-[0-9a-zA-Z]{4}-[0-9a-zA-Z]{4}-[0-9a-zA-Z]{4}-[0-9a-zA-Z]{12}$");
      Match match = rg.Match(str);
      return match.Success;
    }

    public static bool IsIntArrayString(string val, char splitor = ',')
    {
      if (string.IsNullOrEmpty(val))
      {
        return false;
      }

      // An empty segment from a trailing or doubled separator fails IsNumber, so "1,2," is
      // rejected.
      var valArr = val.Split(splitor);
      foreach (var item in valArr)
      {
        if (!IsNumber(item))
        {
          return false;
        }
      }

      return true;
    }

    public static bool IsIntArrayString(string val, char splitor, bool ignoreEmpty)
    {
      if (string.IsNullOrEmpty(val))
      {
        return ignoreEmpty;
      }

      var valArr = val.Split(splitor);
      foreach (var item in valArr)
      {
        if (!IsNumber(item))
        {
          return false;
        }
      }

      return true;
    }

    public static bool IsEmail(string email)
    {
      if (string.IsNullOrEmpty(email))
      {
        return false;
      }

      if (email.Length > 100)
      {
        return false;
      }

      // Before the regex runs, doubled dots and underscore/hyphen pairs are rejected, and no part
      // between dots or the @ may start or end with _ or -.
      if (email.Contains("..") || email.Contains("__") || email.Contains("_-") || email.Contains("-_"))
      {
        return false;
      }

      var domainStrList = email.Split(new char[] { '.', '@' });
      foreach (var domainStr in domainStrList)
      {
        if (domainStr.StartsWith("_") || domainStr.StartsWith("-") || domainStr.EndsWith("_") || domainStr.EndsWith("-"))
        {
          return false;
        }
      }

      // Requires at least two local characters starting alphanumeric, one to four domain labels of
      // at least two characters each, and a top-level part of 2 to 6 letters. A one-character
      // local part or a one-character label therefore fails.
      Regex rg = new Regex(@"^[0-9a-zA-Z]+[_\.0-9a-zA-Z-]+@([0-9a-zA-Z][0-9a-zA-Z-]+\.){1,4}[a-zA-Z]{2,6}$");
      Match match = rg.Match(email);
      return match.Success;
    }

    public static bool IsDecimal(object val)
    {
      if (val == null || val == DBNull.Value)
      {
        return false;
      }

      return IsDecimal(val.ToString(), false, true);
    }

    public static bool IsDecimal(string val)
    {
      return IsDecimal(val, false, true);
    }

    public static bool IsDecimal(string val, bool ignoreEmpty)
    {
      return IsDecimal(val, ignoreEmpty, true);
    }

        public static bool IsDecimal(string val, bool ignoreEmpty = false, bool includedNegative = true)
        {
            if (string.IsNullOrWhiteSpace(val))
            {
                return false;
            }

            decimal result = -0.1m;
            // Parsing follows the current culture. With includedNegative false, "-3" fails while
            // "0" and positive values pass.
            if (decimal.TryParse(val, out result))
            {
                return (!includedNegative && result >= 0) || includedNegative;
            }
            else
            {
                return false;
            }
        }
    }
}
