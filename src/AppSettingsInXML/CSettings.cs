/*
 * Stores string, bool and int values at section/subsection/key paths in one XML file, which is
 * loaded into memory once at construction. The typed getters parse the string getter's result, and
 * the typed savers format their value and call the string saver, so reading and writing each
 * happen in one place.
 */
using System;
using System.IO;
using System.Xml;

namespace AppSettingsInXML
{
    /// <summary>
    /// Settings kept in an XML file as section/subsection/key elements. A missing file, key or
    /// unreadable value gives the caller's default; every save writes the file at once.
    /// </summary>
    public class CSettings
    {
        private readonly string filePath;
        /// <summary>
        /// Holds the whole file in memory; every read is answered from here, never from disk.
        /// </summary>
        private readonly XmlDocument document = new XmlDocument();

        /// <summary>
        /// With bProgramFolder the file lies beside the program, otherwise in the user's local
        /// application data folder.
        /// </summary>
        public CSettings(bool bProgramFolder)
        {
            string folder = bProgramFolder ? AppDomain.CurrentDomain.BaseDirectory
                : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            filePath = Path.Combine(folder, "Settings.xml");
            if (File.Exists(filePath))
            {
                document.Load(filePath);
            }
            else
            {
                // A new root exists only in memory until the first SaveSetting writes the file.
                document.AppendChild(document.CreateElement("Settings"));
            }
        }

        public string GetSetting(string section, string subsection, string key, string defaultValue)
        {
            // The three names form a relative XPath, so each must be a valid element name; if
            // there are duplicates, the first match wins.
            XmlNode node = document.DocumentElement.SelectSingleNode(section + "/" + subsection + "/" + key);
            return node == null ? defaultValue : node.InnerText;
        }

        public bool GetSetting(string section, string subsection, string key, bool defaultValue)
        {
            bool value;
            // Passing an empty default makes a missing key fail the parse too; bool.TryParse
            // accepts "true" or "False" in any case, while "1" or "yes" give defaultValue.
            return bool.TryParse(GetSetting(section, subsection, key, ""), out value) ? value : defaultValue;
        }

        public int GetSetting(string section, string subsection, string key, int defaultValue)
        {
            int value;
            // Example: a stored "10000" gives 10000, while "abc", an empty element or a number
            // beyond Int32 gives defaultValue.
            return int.TryParse(GetSetting(section, subsection, key, ""), out value) ? value : defaultValue;
        }

        public void SaveSetting(string section, string subsection, string key, string value)
        {
            XmlNode node = document.DocumentElement;
            // Walks down one level per name, creating any missing element, so saving a new key
            // also creates its section and subsection; the whole file is then rewritten.
            foreach (string name in new string[] { section, subsection, key })
            {
                XmlNode child = node.SelectSingleNode(name);
                if (child == null)
                {
                    child = node.AppendChild(document.CreateElement(name));
                }
                node = child;
            }
            node.InnerText = value;
            document.Save(filePath);
        }

        public void SaveSetting(string section, string subsection, string key, bool value)
        {
            SaveSetting(section, subsection, key, value.ToString());
        }

        public void SaveSetting(string section, string subsection, string key, int value)
        {
            SaveSetting(section, subsection, key, value.ToString());
        }
    }
}
