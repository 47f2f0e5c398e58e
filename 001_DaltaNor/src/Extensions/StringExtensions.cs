/*
 * Encodes a string as UTF-8 bytes, returning null instead of throwing when encoding fails, for
 * example on a null string.
 */
using System;
using System.Text;

namespace DaltaNor.Extensions
{
    public static class StringExtensions
    {
        public static byte[] ToByteArray(this string str)
        {
            try
            {
                return Encoding.UTF8.GetBytes(str);
            }
            catch (System.Exception ex)
            {
                return null;
            }
        }
    }
}
