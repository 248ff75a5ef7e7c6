namespace RenvaVo.OdinSerializer.Utilities
{
    public static class StringExtensions
    {
        /// <summary>
        /// True for null, empty, or only white-space characters.
        /// </summary>
        public static bool IsNullOrWhitespace(this string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }
    }
}
