using System.Text;

namespace SymeBex.Helpers
{
    public static class Strings
    {
        /// <summary>
        /// Puts a space before each capital letter that follows a lower-case letter or digit.
        /// Example: "GetState" gives "Get State".
        /// </summary>
        public static string AddSpacesToSentence(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var sentence = new StringBuilder(text.Length * 2);
            sentence.Append(text[0]);
            for (int i = 1; i < text.Length; i++)
            {
                if (char.IsUpper(text[i]) && char.IsLetterOrDigit(text[i - 1]) && !char.IsUpper(text[i - 1]))
                    sentence.Append(' ');
                sentence.Append(text[i]);
            }
            return sentence.ToString();
        }

        /// <summary>
        /// Turns the escapes typed in a text box, \n and \r, into the line feed and carriage return
        /// they stand for, so a typed command goes out as written: "REC\r" gives "REC" and a
        /// carriage return.
        /// </summary>
        public static string ToLiteral(this string text)
        {
            return text.Replace("\\n", "\n").Replace("\\r", "\r");
        }
    }
}
