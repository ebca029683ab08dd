/*
 * Converts JSON text into nested non-generic collections by parsing it with System.Text.Json and
 * walking the root element recursively, so nested objects and arrays become nested Hashtable and
 * ArrayList values.
 */
using System.Collections;
using System.Text.Json;

namespace RenmeNo.Core.Utils
{
    public static class JSON
    {
        /// <summary>
        /// Decodes JSON text: objects become Hashtable, arrays ArrayList, numbers double,
        /// strings string, true/false bool and null null. Returns null when the text is not JSON.
        /// </summary>
        public static object JsonDecode(string json)
        {
            try
            {
                // The document is disposed after conversion; Convert builds new objects for every
                // value first, so the returned tree does not depend on it.
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return Convert(document.RootElement);
                }
            }
            catch (JsonException)
            {
                // Only malformed text lands here; a null argument makes Parse throw
                // ArgumentNullException, which reaches the caller.
                return null;
            }
        }

        private static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        // A repeated key overwrites the earlier value, so the last one wins.
                        table[property.Name] = Convert(property.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    // Every number becomes a double, so an integer such as 3 comes back as 3.0 and
                    // needs a cast.
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
