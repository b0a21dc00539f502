/*
 * Builds the searchData JavaScript array for a help search page. Each SearchDataItem holds one
 * page's filename, title and text and serializes itself to indented JSON with lower-case keys.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace InformationManagerLogic.HtmlSearch
{
    public class SearchData
    {
        public string ToJson()
        {
            // Output has the form "var searchData = [", then each item followed by a comma, then
            // "];". The trailing comma is valid in a JavaScript array literal, and an empty list
            // gives an empty array.
            var s = $"var searchData = [{System.Environment.NewLine}";

            foreach (var item in SearchDataItems)
            {
                s += item.ToJson() + "," + System.Environment.NewLine;
            }

            s += "];";
            return s;
        }

        public List<SearchDataItem> SearchDataItems { get; set; } = new List<SearchDataItem>();
    }

    public class SearchDataItem
    {
        public string Filename { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }

        public string ToJson()
        {
            var options = new JsonSerializerOptions
            {
                WriteIndented = true,
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            };

            return JsonSerializer.Serialize<SearchDataItem>(this, options).Replace("\"Filename\"", "\"filename\"")
                .Replace("\"Title\"", "\"title\"").Replace("\"Text\"", "\"text\"");
        }
    }
}
