/*
 * Typed lookups on object-valued dictionaries. Each returns the stored value only when the key
 * exists and the value is boxed as exactly the requested type; otherwise it returns the caller's
 * default.
 */
using System;
using System.Collections.Generic;

namespace CyleVia.PortalApp.Extensions
{
  public static class DictionaryExtensions
  {
    public static bool ValueAsBool(this IDictionary<string, Object> dictionary, string key, bool defaultValue = false)
    {
      if (dictionary.ContainsKey(key))
      {
        var value = dictionary[key];
        // No conversion is attempted, so a string "true" or an int 1 stored under the key still
        // yields defaultValue.
        if (value is bool)
        {
          return (bool)value;
        }
      }

      return defaultValue;
    }

    public static int ValueAsInt(this IDictionary<string, Object> dictionary, string key, int defaultValue = 0)
    {
      if (dictionary.ContainsKey(key))
      {
        var value = dictionary[key];
        if (value is int)
        {
          return (int)value;
        }
      }

      return defaultValue;
    }
  }
}
