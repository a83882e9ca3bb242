/*
 * Static helpers for reports: deciding whether a report is a draft, reading the default language
 * from XML settings, MD5 hashing, and building language-specific PDF file names. A simplified
 * report adds an MD5-based suffix derived from its module list and picture flag.
 */
using System.Security.Cryptography;
using System.Text;
using CyleVia.Portal.Common;



namespace CyleVia.PortalApp.Helpers;

public class ReportHelper
{
    /// <summary>
    /// Type "formal" (case-insensitive) is never a draft. Any other type is a draft unless its
    /// category is "cs" with a status above 1. Example: ("draft", "CS", 2) gives false, and
    /// ("draft", "cs", 1) gives true.
    /// </summary>
    public static bool IsDraftReport(string rptType, string rptCate,int rptStatus)
    {
        bool rresult = false;
        if (string.Compare(rptType, "formal", true) == 0)
        {
            rresult = false;
        }
        else
        {
            rresult = true;
            if (string.Compare(rptCate, "cs", true) == 0)
            {
                if (rptStatus > 1)
                {
                    rresult = false;
                }
            }
        }
        return rresult;
    }

    public static string GetDefaultLang(string xmlConfigs)
    {
        string rresult = "";
        XmlHelper xmlHelper = new XmlHelper(xmlConfigs);
        // Reads Root/RepSetting/RepLang and strips leading and trailing commas from the list.
        rresult = xmlHelper.GetNodeValue("Root/RepSetting/RepLang").Trim(',');

        return rresult;
    }

    /// <summary>
    /// Hashes the UTF-16LE bytes from Encoding.Unicode, not UTF-8, and returns 32 lowercase hex
    /// characters.
    /// </summary>
    public static string StringToMD5(string myString)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] bytValue, bytHash;
        bytValue = System.Text.Encoding.Unicode.GetBytes(myString);
        bytHash = md5.ComputeHash(bytValue);
        String sTemp = "";
        for (int i = 0; i < bytHash.Length; i++)
        {
            // PadLeft keeps bytes below 16 at two digits, so 0x0a becomes "0a".
            sTemp += bytHash[i].ToString("x").PadLeft(2, '0');
        }
        return sTemp;
    }

    public static string GetPdfPathWithLang(string pdfPath, string lang, bool isVirtualPath, bool isSimple = false,
        string selmodList = "", bool isShowPic = true)
    {
        string rpath = pdfPath;
        string simpleSuffix = isSimple ? GetSimpleRepFileNameSuffix(selmodList, isShowPic) : "";
        if (string.IsNullOrEmpty(lang))
        {
            lang = "english";
        }
        // Commas in a language list become hyphens, so "english,chinese" appears in the name as
        // "english-chinese".
        lang = lang.Replace(",", "-").Trim(',');
        if (isVirtualPath)
        {
            string dir = Path.GetDirectoryName(pdfPath).Replace("\\", "/");
            string fileName = Path.GetFileNameWithoutExtension(pdfPath);
            string extName = Path.GetExtension(pdfPath);

            // Example: "/rep/a.pdf" with lang "english" and isSimple false gives
            // "/rep/a__english.pdf". The else branch builds the same shape with a backslash
            // separator.
            rpath = $"{dir}/{fileName}__{lang}{simpleSuffix}{extName}";
        }
        else
        {
            string dir = Path.GetDirectoryName(pdfPath);
            string fileName = Path.GetFileNameWithoutExtension(pdfPath);
            string extName = Path.GetExtension(pdfPath);
            rpath = $@"{dir}\{fileName}__{lang}{simpleSuffix}{extName}";
        }
        return rpath;
    }

    private static string GetSimpleRepFileNameSuffix(string modListStr, bool isShowPic)
    {
        try
        {
            // The hashed key is the module list plus a 1 or 0 picture flag, lowercased, so lists
            // that differ only in case give the same suffix.
            string PriStr = modListStr + "|" + (isShowPic ? "1" : "0");
            string md5Str = ReportHelper.StringToMD5(PriStr.ToLower());
            string simpleSuffix = "_simple_" + md5Str;
            return simpleSuffix;
        }
        catch (Exception ex)
        {
            TextHelper.SendSentryException(ex);
            // The fallback suffix uses the day, second and millisecond of the UTC+8 time, so it
            // changes between calls.
            return "_simple_" + DateTime.UtcNow.AddHours(8).ToString("ddssfff");
        }
    }
}
