using System.Collections.Generic;

namespace DALogic.Language
{
    public class LanguageTools
    {
        /// <summary>
        /// Language code to the Language= value of a help project, e.g. "en" gives
        /// "0x409 English (United States)".
        /// </summary>
        public Dictionary<string, string> GetLanguageIDItemList()
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            list.Add("en", "0x409 English (United States)");
            list.Add("de", "0x407 German (Germany)");
            return list;
        }
    }
}
