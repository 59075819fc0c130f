/*
 * Orders strings by splitting both into alternating runs of digits and non-digits and comparing
 * the runs pair by pair, so numbers inside names sort by value. Compare walks the two strings in
 * step, uses RunEnd to find where each run stops, and returns at the first pair that differs.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Seagull.Framework.Utility
{
    /// <summary>
    /// Compares strings in natural order: runs of digits compare by their number, so "Item2"
    /// comes before "Item10"; other text compares with the culture's rules.
    /// </summary>
    public class NaturalStringComparer : IComparer<string>
    {
        /// <summary>
        /// Built once with the culture that is current when the type is first initialized, so later
        /// culture changes don't reach it.
        /// </summary>
        private static readonly NaturalStringComparer _currentCultureIgnoreCase = new NaturalStringComparer(CultureInfo.CurrentCulture.CompareInfo, CompareOptions.IgnoreCase);

        private readonly CompareInfo _compareInfo;
        private readonly CompareOptions _options;

        public NaturalStringComparer(CompareInfo compareInfo, CompareOptions options)
        {
            _compareInfo = compareInfo;
            _options = options;
        }

        public static NaturalStringComparer CurrentCultureIgnoreCase
        {
            get { return _currentCultureIgnoreCase; }
        }

        public int Compare(string x, string y)
        {
            if (x == null || y == null)
            {
                // A null sorts before any string, and two nulls are equal.
                return x == y ? 0 : (x == null ? -1 : 1);
            }

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                bool digitX = char.IsDigit(x[i]);
                int endX = RunEnd(x, i, digitX);
                // The run in y is typed by its own first character, so a digit run in x can meet a
                // text run in y, and that pair goes to the culture comparison.
                int endY = RunEnd(y, j, char.IsDigit(y[j]));
                string runX = x.Substring(i, endX - i);
                string runY = y.Substring(j, endY - j);

                int result;
                if (digitX && char.IsDigit(y[j]))
                {
                    // Leading zeros don't count; a longer number is the larger one.
                    string numberX = runX.TrimStart('0');
                    string numberY = runY.TrimStart('0');
                    // For example, "007" against "10" becomes "7" against "10", and the shorter
                    // length decides: 1 - 2 = -1.
                    result = numberX.Length != numberY.Length ? numberX.Length - numberY.Length : string.CompareOrdinal(numberX, numberY);
                }
                else
                {
                    result = _compareInfo.Compare(runX, runY, _options);
                }

                if (result != 0)
                {
                    return result;
                }

                i = endX;
                j = endY;
            }

            // When one string runs out, the one with more left is larger: "Item" against "Item2"
            // gives 0 - 1 = -1.
            return (x.Length - i) - (y.Length - j);
        }

        private static int RunEnd(string s, int start, bool digits)
        {
            int end = start;
            while (end < s.Length && char.IsDigit(s[end]) == digits)
            {
                end++;
            }

            return end;
        }
    }
}
