namespace brimebex.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// Case-insensitive equality; two nulls are equal.
        /// </summary>
        public static bool EqualsIgnoreCase(this string a, string b)
        {
            return string.Compare(a, b, true) == 0;
        }
    }
}
