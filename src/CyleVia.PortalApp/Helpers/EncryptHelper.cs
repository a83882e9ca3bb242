using System.Security.Cryptography;
using System.Text;

namespace CyleVia.PortalApp.Helpers;

public static class EncryptHelper
{
    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 bytes of the text.
    /// </summary>
    public static string Md5Hash(string text)
    {
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text ?? ""))).ToLowerInvariant();
    }
}
