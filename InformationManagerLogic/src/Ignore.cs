/*
 * Keeps one shared list of directory names, "_internal" and ".user", and IsIgnoreDirectory reports
 * whether a given name is in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace InformationManagerLogic
{
    public class Ignore
    {
        private static Ignore _instance;
        private List<String> _ignoreDirectory = new List<String>();

        private Ignore()
        {
            _ignoreDirectory.Add("_internal");
            _ignoreDirectory.Add(".user");
        }

        public static Ignore Instance()
        {
            if (_instance == null)
            {
                _instance = new Ignore();
            }
            return _instance;
        }

        /// <summary>
        /// Matching is exact and case-sensitive on the whole name, so ".User" or a full path does
        /// not match.
        /// </summary>
        public bool IsIgnoreDirectory(string name)
        {
            if (_ignoreDirectory.Contains(name))
            {
                return true;
            }

            return false;
        }
    }
}
