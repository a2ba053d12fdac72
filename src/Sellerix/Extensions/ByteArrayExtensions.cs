/*
 * Renders a byte array as lower-case hexadecimal text, two characters per byte; for example, the
 * bytes 0x0A and 0xFF give "0aff".
 */
using System.Text;

namespace Sellerix.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Lower-case hex, two digits a byte.
        /// </summary>
        public static string Hex(this byte[] bytes)
        {
            // Capacity is exactly two characters per byte, so the builder never grows.
            var builder = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
            {
                builder.Append(b.ToString("x2"));
            }

            return builder.ToString();
        }
    }
}
