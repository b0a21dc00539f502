namespace DALogic
{
    public static class StringUtils
    {
        /// <summary>
        /// Removes each block from startTag through endTag, both tags included. A start tag
        /// without an end tag is left as it is.
        /// </summary>
        public static string RemoveByStartEndTag(string text, string startTag, string endTag)
        {
            int start = text.IndexOf(startTag);
            while (start >= 0)
            {
                int end = text.IndexOf(endTag, start + startTag.Length);
                if (end < 0)
                {
                    break;
                }
                text = text.Remove(start, end + endTag.Length - start);
                start = text.IndexOf(startTag, start);
            }
            return text;
        }
    }
}
