/*
 * Joins the parts with exactly one '/' at each seam by trimming slashes and backslashes on both
 * sides of the seam. Null parts count as empty, and no parts give an empty string.
 */
using System;

namespace CyleVia.PortalApp.Helpers
{
  public static class UriHelper
  {
    public static string CombineUri(params string[] uriParts)
    {
      string uri = string.Empty;
      if (uriParts != null && uriParts.Length > 0)
      {
        var trims = new[] { '\\', '/' };
        uri = (uriParts[0] ?? string.Empty).TrimEnd(trims);
        for (int i = 1; i < uriParts.Length; i++)
        {
          uri = string.Format("{0}/{1}", uri.TrimEnd(trims), (uriParts[i] ?? string.Empty).TrimStart(trims));
        }
      }
      return uri;
    }
  }
}
