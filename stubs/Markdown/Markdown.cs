// Stand-in for MarkdownDeep.Markdown (the MarkdownDeep library), with only the members the
// logic library calls. The conversion itself is done by Markdig.
using System.Text;
using System.Text.RegularExpressions;
using Markdig;
using Markdig.Extensions.AutoIdentifiers;

namespace MarkdownDeep
{
    public class Markdown
    {
        /// <summary>Extra syntax: tables, footnotes, definition lists, abbreviations and more
        /// (Markdig's advanced extensions). Headings get no automatic id, so they stay plain
        /// &lt;h1&gt; to &lt;h6&gt; tags, as the page macros expect.</summary>
        public bool ExtraMode { get; set; }

        /// <summary>Raw HTML in the text is escaped instead of passed through.</summary>
        public bool SafeMode { get; set; }

        /// <summary>Markdown inside HTML blocks is converted too. CommonMark already converts
        /// text that a blank line separates from the HTML tags around it, so a block tag that
        /// stands alone on its line gets blank lines put around it.</summary>
        public bool MarkdownInHtml { get; set; }

        private static readonly Regex BlockTagLine = new Regex(
            @"^\s*</?(div|section|article|aside|header|footer|nav|main|figure|figcaption|blockquote|center|details|summary)(\s[^>]*)?>\s*$",
            RegexOptions.IgnoreCase);

        private static readonly Regex FenceLine = new Regex(@"^\s*(```|~~~)");

        public string Transform(string input)
        {
            var builder = new MarkdownPipelineBuilder();
            if (ExtraMode)
            {
                builder = builder.UseAdvancedExtensions();
                builder.Extensions.TryRemove<AutoIdentifierExtension>();
            }
            if (SafeMode)
            {
                builder = builder.DisableHtml();
            }
            string text = input ?? "";
            if (MarkdownInHtml && !SafeMode)
            {
                text = SeparateBlockTags(text);
            }
            return Markdig.Markdown.ToHtml(text, builder.Build());
        }

        private static string SeparateBlockTags(string text)
        {
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            var sb = new StringBuilder();
            bool inFence = false;
            foreach (string line in lines)
            {
                if (FenceLine.IsMatch(line))
                {
                    inFence = !inFence;
                }
                if (!inFence && BlockTagLine.IsMatch(line))
                {
                    sb.Append('\n').Append(line).Append("\n\n");
                }
                else
                {
                    sb.Append(line).Append('\n');
                }
            }
            return sb.ToString();
        }
    }
}
