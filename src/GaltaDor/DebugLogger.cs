/*
 * Offers a logging call that the compiler removes, arguments included, unless DEBUG is defined.
 */
using System.Diagnostics;

namespace GaltaDor
{
    public class DebugLogger
    {
        [Conditional("DEBUG")]
        public static void Logging(string message, params object[] values)
        {
        }
    }
}
