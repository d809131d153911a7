/*
 * Shared helpers: ConvSize turns a byte count into short text with one decimal and a unit, and
 * ProgramAttribute tags a page with a program ID.
 */
using System;

namespace BaseClass
{
    public static class Convert
    {
        /// <summary>
        /// 將位元組數轉為易讀的大小，例如 1.4 KB
        /// </summary>
        public static string ConvSize(long size)
        {
            string[] units = new string[] { "B", "KB", "MB", "GB", "TB" };
            double dSize = size;
            int i = 0;
            // Divides by 1024 until the value is below 1024 or the unit is TB, so 1500 gives 1.46
            // and "1.5 KB", 2^50 bytes stays at "1024 TB", and a negative size is never divided
            // and comes out in B.
            while (dSize >= 1024 && i < units.Length - 1)
            {
                dSize /= 1024;
                i++;
            }
            // Math.Round uses banker's rounding, and the number is turned into text with the
            // current culture's decimal separator.
            return Math.Round(dSize, 1) + " " + units[i];
        }
    }

    /// <summary>
    /// 頁面所屬的程式代號；目前沒有程式讀取它
    /// </summary>
    public class ProgramAttribute : Attribute
    {
        public ProgramAttribute(string programId)
        {
        }
    }
}
