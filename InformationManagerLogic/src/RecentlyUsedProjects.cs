using DALogic;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace InformationManagerLogic
{
    /// <summary>
    /// The project files opened or saved last, newest first, one per line in recent.txt in the
    /// application data folder.
    /// </summary>
    public class RecentlyUsedProjects
    {
        private const int MAX_PROJECTS = 10;
        private static RecentlyUsedProjects _instance;
        private readonly string _fileName;

        private RecentlyUsedProjects()
        {
            _fileName = Path.Combine(GlobalFunctions.GetAppDataPath(AppSettings.APP_NAME), "recent.txt");
        }

        public static RecentlyUsedProjects GetInstance()
        {
            if (_instance == null)
            {
                _instance = new RecentlyUsedProjects();
            }
            return _instance;
        }

        /// <summary>
        /// Puts the file first; an earlier entry of it is dropped, and so is the oldest past ten.
        /// </summary>
        public void AddProject(string fileName)
        {
            List<string> projects = File.Exists(_fileName) ? File.ReadAllLines(_fileName).ToList() : new List<string>();
            projects.Remove(fileName);
            projects.Insert(0, fileName);
            File.WriteAllLines(_fileName, projects.Take(MAX_PROJECTS));
        }
    }
}
