/*
 * Base for all export macros: a subclass names a marker tag and rewrites the page text where that
 * marker occurs, with Process as the common entry point.
 */
using InformationManagerLogic.Model;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    public abstract class AExportMacro : IExportMacro
    {
        abstract public string GetTag();
        
        abstract public void DoProcess(ref StringBuilder input, DirectoryNode node);

        abstract public string GetDescription();

        abstract public string GetName();

        protected bool _isPreprocess;

        /// <summary>
        /// DoProcess is skipped when the text lacks the tag. Input is passed by ref so a subclass
        /// may replace the builder instead of editing it.
        /// </summary>
        public void Process(ref StringBuilder input, DirectoryNode node)
        {
            if (input.ToString().Contains(GetTag()))
            {
                DoProcess(ref input, node);
            }
        }

        public bool IsPreprocess
        {
            get { return _isPreprocess; }
            set { _isPreprocess = value; }
        }

        /// <summary>
        /// Strips the comment brackets from the tag and puts the result under res/macro, so
        /// "&lt;!--date--&gt;" gives res/macro/date.png.
        /// </summary>
        public string GetImageName()
        {
            string s = GetTag().Replace("<!--", "").Replace("-->", "");
            s += ".png";
            s = Path.Combine(Path.Combine("res","macro"), s);
            return s;
        }
    }
}
