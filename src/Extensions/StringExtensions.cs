/*
 * Flattens an object's public properties into one delimited string through reflection, and cleans
 * up text by filtering characters or collapsing line breaks. Both ConvertToCommaSeparated methods
 * skip null or empty values and put a separator only between appended items.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace BlazorWebApp.Core.Extensions
{
    public static class StringExtensions
    {
        public static string ConvertToCommaSeparated<T>(T details)
        {
            // typeof(T) is the compile-time type, so an object passed as its base type contributes
            // only the base type's properties.
            var properties = typeof(T).GetProperties();

            var sb = new StringBuilder();

            foreach (var item in properties)
            {
                string result = item.GetValue(details)?.ToString();

                // A value whose ToString is null or empty is left out, as is any property named
                // exactly "Id".
                if (!string.IsNullOrEmpty(result) && item.Name != "Id")
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append(result);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Extends ConvertToCommaSeparated with a configurable separator, optional "Name: " labels,
        /// and expansion of string lists and string dictionaries. For example, a Tags list
        /// ["a","b"] with showProperty gives "Tags: a, b".
        /// </summary>
        public static string ConvertToCommaSeparated_v2<T>(T details, bool showProperty = false, string separateBy = ", ")
        {
            var properties = typeof(T).GetProperties();
            var sb = new StringBuilder();

            foreach (var item in properties)
            {
                var propertyValue = item.GetValue(details);

                // Handle List<string> properties
                if (propertyValue is List<string> list)
                {
                    // List items are joined with the same separator used between properties. The
                    // "Id" name check is not applied in this branch.
                    var result = string.Join(separateBy, list);
                    if (!string.IsNullOrEmpty(result))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(separateBy);
                        }

                        if (showProperty)
                        {
                            sb.Append($"{item.Name}: ");
                        }

                        sb.Append(result);
                    }
                }
                // Handle Dictionary<string, string> properties
                else if (propertyValue is Dictionary<string, string> dictionary)
                {
                    foreach (var pair in dictionary)
                    {
                        var key = pair.Key;
                        var value = pair.Value;

                        // Each dictionary pair is emitted separately, labelled with its key rather
                        // than the property name, and a key of "Id" is skipped.
                        if (!string.IsNullOrEmpty(value) && key != "Id")
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(separateBy);
                            }

                            if (showProperty)
                            {
                                sb.Append($"{key}: ");
                            }

                            sb.Append(value);
                        }
                    }
                }
                // Handle other properties
                else
                {
                    var result = propertyValue?.ToString();
                    if (!string.IsNullOrEmpty(result) && item.Name != "Id")
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(separateBy);
                        }

                        if (showProperty)
                        {
                            sb.Append($"{item.Name}: ");
                        }

                        sb.Append(result);
                    }
                }
            }

            return sb.ToString();
        }

        public static string RemoveSpecialCharacters(string str)
        {
            var sb = new StringBuilder();

            foreach (char c in str)
            {
                // Allow alphanumeric characters and whitespace
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == ' ' || c == '\t' || c == '\n' || c == '\r')
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        public static string RemoveLineBreaks(string str)
        {
            // Each CR and LF becomes its own space, so a CRLF pair turns into two spaces.
            return str.Replace("\n", " ").Replace("\r", " ");
        }

        public static string ReplaceMultipleNewLines(string input)
        {
            // A run of two or more line breaks, in any mix of CRLF, CR or LF, collapses to one
            // Environment.NewLine. A single break is left unchanged.
            return Regex.Replace(input, "(\\r\\n?|\\n){2,}", Environment.NewLine);
        }
    }
}
