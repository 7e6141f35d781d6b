/*
 * Reads and writes single key values in one INI file through the Windows profile-string functions.
 * The constructor fixes the file's full path once. Writes make sure the folder exists first, and
 * reads fall back to a default supplied by the caller.
 */
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace TalkingCalculator
{
    class IniFile
    {
        private string path;
        private string pathToIniFile;
        private string iniFileName;
        

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section,
        string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section,
                 string key, string def, StringBuilder retVal,
                 int size, string filePath);


        public IniFile(string pathTo, string fileName)
        {
            pathToIniFile = pathTo;
            iniFileName = fileName;
            // The two parts are joined with one backslash as given, e.g. "C:\Calc" and "calc.ini"
            // give "C:\Calc\calc.ini".
            path = pathToIniFile + "\\" + iniFileName;
        }


        /// <summary>
        /// Write Data to the INI File
        /// </summary>
        /// <PARAM name="Section"></PARAM>
        /// Section name
        /// <PARAM name="Key"></PARAM>
        /// Key Name
        /// <PARAM name="Value"></PARAM>
        /// Value Name
        public void writeValue(string Section, string Key, string Value)
        {
            // The folder is created before writing so the file can be made inside it on the first
            // save.
            if (!Directory.Exists(pathToIniFile))
            {
                Directory.CreateDirectory(pathToIniFile);
            }
            WritePrivateProfileString(Section, Key, Value, path);
        }


        /**
         * Section name
         * Key name
         * Default value – returns it if no savings are detected
         */ 
        public string readValue(string Section, string Key, string Default)
        {
            StringBuilder temp = new StringBuilder(255);
            // The API default is empty, so a missing key and a key stored with an empty value both
            // end in returning Default. Values are read into a buffer of 255 characters.
            GetPrivateProfileString(Section, Key, "", temp, temp.Capacity, path);
            if (temp.Length > 0)
            {
                return temp.ToString();
            }
            else
            {
                return Default;
            }
        }
    }
}
