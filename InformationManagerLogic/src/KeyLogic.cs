/*
 * Derives a registration key from a user name, checks a name and key against it, and stores an
 * accepted pair as two lines of a text file in the app-data folder. IsRegistered rereads and
 * rechecks that file on each call unless IsStore is set, and GetUserName and GetTestVersionHtml
 * build on IsRegistered. One shared instance comes from GetInstance.
 */
using System;
using System.IO;

using DALogic;

namespace InformationManagerLogic
{
    public class KeyLogic
    {
        //Klassenvariablen
        private static KeyLogic _logic;
        private const string REGFILENAME = "reg.txt";
        private const int KEYBASE = 78562;
        private string _fileName;
        private bool _isStore = false;

        private KeyLogic()
        {
            _fileName = Path.Combine(GlobalFunctions.GetAppDataPath("DA-HelpCreator"), REGFILENAME);
        }

        public static KeyLogic GetInstance()
        {
            if (_logic == null)
            {
                _logic = new KeyLogic();
            }

            return _logic;
        }

        //Lizenz generieren
        public string GenerateKey(string name, int keyBase)
        {
            string key = "ERROR_INVALID_KEY_343243252466363";

            int len = name.Length;

            // An empty name, or a keyBase of zero or less, keeps the fixed error string, which
            // CheckSerial then compares like any other key.
            if (len > 0 && keyBase > 0)
            {
                char firstChar = name[0];

                // The key is three dash-joined numbers built from keyBase, the name length and the
                // first character's code. For keyBase 1 and name "A" (length 1, code 65):
                // 1*1+65*666 = 43291, 1*65*123 = 7995, 1+1*65*6613 = 429846, giving
                // "43291-7995-429846".
                key = (keyBase * len + firstChar * 666).ToString() + "-";
                int next = (keyBase * firstChar * 123);
                key = key + next.ToString() + "-";
                next = keyBase + len * firstChar * 6613;
                key += next.ToString();

            }
            return key;
        }

        //Registrieren
        public bool Register(string name, string key)
        {
            if (CheckSerial(name, key) == true)
            {
                string[] content = new string[2];
                content[0] = name;
                content[1] = key;

                // Overwrites any earlier registration; line one is the name and line two the key,
                // the layout IsRegistered expects.
                File.WriteAllLines(_fileName, content);

                return true;
            }
            return false;
        }

        //Prüfen, ob Registriert wurde
        public bool IsRegistered()
        {
            bool result = false;

            if (IsStore)
            {
                return true;
            }

            if (File.Exists(_fileName))
            {
                string[] lines = File.ReadAllLines(_fileName);

                // A file with any other line count counts as unregistered.
                if (lines.Length == 2)
                {
                    string name = lines[0];
                    string key = lines[1];
                    result = CheckSerial(name, key);
                }
            }
            return result;
        }

        //Seriennummer prüfen
        public bool CheckSerial(string name, string key)
        {
            //Prüfen, ob der Key richtig ist
            string ownKey = GenerateKey(name, KEYBASE);

            // The key must match the generated one character for character, including the dashes.
            if (key == ownKey)
            {
                return true;
            }

            //Key ist falsch / userName wurde nicht korrekt eingegeben / nicht registriert
            return false;
        }

        //Prüfen, ob der Nag angezeigt werden soll
        public bool NagChance()
        {
            //Der Nag wird mit einer Wahrscheinlichkeit von 10% angezeigt
            Random randomGenerator = new Random();
            // The upper bound of Next is exclusive, so rand is 1 to 100 and the values 1 to 10
            // return true.
            int rand = randomGenerator.Next(1, 101);

            if (rand <= 10)
            {
                return true;
            }

            return false;
        }

        public string GetTestVersionHtml()
        {          
            string code = "   <hr><div align=\"center\" style=\"font-size:10px;\"><a href=\"" +
                LogicRes.KeyLogic_Website + "\" target=\"_blank\">" + LogicRes.KeyLogic_CreatedWithHelpCreator + "</a></div>\n";

            return IsRegistered() ? "" : code;
        }

        public string GetUserName()
        {
            string userName = CommonRes.UnregisteredTestVersion;

            // A store build returns an empty name rather than the test-version text.
            if (IsStore)
            {
                return "";
            }

            if (IsRegistered())
            {
                //UserName auslesen
                userName = File.ReadAllLines(_fileName)[0];
            }
            return userName;
        }
         
        public bool IsStore 
        {
            get { return _isStore; }
            set { _isStore = value; }
        }
    
    }
}
