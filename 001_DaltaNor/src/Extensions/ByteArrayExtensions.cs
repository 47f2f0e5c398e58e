/*
 * Decodes an entire byte array as UTF-8 text; a null array throws.
 */
using System.Text;

namespace DaltaNor.Extensions
{
    public static class ByteArrayExtensions
    {
        public static string MakeString(this byte[] array)
        {
            return Encoding.UTF8.GetString(array, 0, array.Length);
        }
    }
}
