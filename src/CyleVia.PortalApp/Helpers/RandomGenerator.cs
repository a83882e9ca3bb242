/*
 * Joins three 32-character GUIDs and keeps the characters from index length onward: the default of
 * 64 yields 32 characters, and values above 96 throw.
 */
using System;

namespace CyleVia.PortalApp.Helpers
{
    static class RandomGenerator
    {
        public static string CreateUniqueId(int length = 64)
        {
            return (Guid.NewGuid().ToString("N") +
                 Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N")).Substring(length);
        }
    }
}
