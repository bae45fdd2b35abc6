/*
 * Holds string constants and an extension form of string.IsNullOrEmpty.
 */
namespace belreren.Extensions
{
    public static class StringExtensions
    {
        public const string Empty = "";
        public const string EmptyWithTabReal = "\t";

        public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);
    }
}
