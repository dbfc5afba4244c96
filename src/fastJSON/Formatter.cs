/*
 * Re-indents compact JSON text in one pass over its characters. Quoted strings, including escaped
 * characters, are copied as they are, while whitespace outside strings is dropped. A line breaks
 * after each opening bracket and comma and before each closing bracket, and indentation follows
 * nesting depth. For example, {"a":[2]} becomes {, then "a" : [ at one indent, 2 at two, ] at one
 * and } at zero, each on its own line.
 */
using System;
using System.Text;

namespace fastJSON
{
    internal static class Formatter
    {
        /// <summary>
        /// Static and overwritten by each PrettyPrint call, so AppendIndent uses whichever indent
        /// string was passed last.
        /// </summary>
        static string _indent = "   ";
        public static void AppendIndent(StringBuilder sb, int count)
        {
            for (; count > 0; --count) sb.Append(_indent);
        }

        public static string PrettyPrint(string input)
        {
            return PrettyPrint(input, "   ");
        }

        public static string PrettyPrint(string input, string spaces)
        {
            _indent = spaces;
            StringBuilder output = new StringBuilder();
            int depth = 0;
            int len = input.Length;
            char[] chars = input.ToCharArray();
            for (int i = 0; i < len; ++i)
            {
                char ch = chars[i];
                if (ch == '\"')
                {
                    bool inString = true;
                    while (inString)
                    {
                        output.Append(ch);
                        // A string with no closing quote reads past the end and throws
                        // IndexOutOfRangeException.
                        ch = chars[++i];
                        if (ch == '\\')
                        {
                            output.Append(ch);
                            // The escaped character is appended on the next pass without being
                            // checked, so an escaped quote does not end the string.
                            ch = chars[++i];
                        }
                        else if (ch == '\"')
                        {
                            inString = false;
                        }
                    }
                }
                // After the string loop, ch holds the closing quote, which falls through to
                // default and is appended.
                switch (ch)
                {
                    case '[':
                    case '{':
                        output.Append(ch);
                        output.AppendLine();
                        AppendIndent(output, ++depth);
                        break;
                    case ']':
                    case '}':
                        output.AppendLine();
                        // With an unmatched closing bracket the depth goes negative, and
                        // AppendIndent then adds no indent.
                        AppendIndent(output, --depth);
                        output.Append(ch);
                        break;
                    case ',':
                        output.Append(ch);
                        output.AppendLine();
                        AppendIndent(output, depth);
                        break;
                    case ':':
                        // Colons gain a space on each side, and any original spacing around them
                        // is dropped as whitespace.
                        output.Append(" : ");
                        break;
                    default:
                        if (!Char.IsWhiteSpace(ch))
                            output.Append(ch);
                        break;
                }
            }
            return output.ToString();
        }
    }
}
