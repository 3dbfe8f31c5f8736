/*
 * Keeps the tool's settings as name/value strings in a static dictionary, read from an XML file in
 * the user's roaming application data folder and written back to it. LoadSettings fills the
 * defaults, then reads the file into settings and adds any missing names from the defaults, then
 * passes its argument on to Mlb.LoadSettings. The app's own file is always read from
 * ssgSettingsFile, not from that argument. SaveSettings writes the whole dictionary back, so
 * filled-in defaults become stored values. All state is static and shared across the program.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace SportsScoresGrowler
{
    class SettingsFile
    {
        public static string ssgSettingsFile = string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"\SportsScoresGrowler\SportsScoresGrowler.xml");
        public static Dictionary<string, string> settings = new Dictionary<string, string>();
        public static Dictionary<String, String> defaultSettings = new Dictionary<String, String>();
        public static string _logFile = string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"\SportsScoresGrowler\mlbSportsScoresGrowler.log");

        public static void LoadSettings(string settingsFile)
        {
            // Defaults must exist before LoadAppSettings merges them, and each call adds to
            // defaultSettings again without clearing it, so a second call throws on the duplicate
            // keys.
            BuildDefaultValuesDictionary();
            LoadAppSettings();
            Mlb.LoadSettings(settingsFile);
        }

        private static void BuildDefaultValuesDictionary()
        {
            //Puts in default values - these will be overwriten if they are found in the settings file
            defaultSettings.Add("GrowlServerAddress", "localhost");
            defaultSettings.Add("GrowlServerPassword", "");
            defaultSettings.Add("GrowlServerPort", "23053");
            defaultSettings.Add("AutostartWithWindows", "False");
            defaultSettings.Add("CheckForApplicationUpdates", "True");
            defaultSettings.Add("EnableLogging", "False");
            defaultSettings.Add("StartMinimized", "False");
        }

        private static void LoadAppSettings()
        {
            //Check to see if directory exists and create if it doesn't
            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +@"\SportsScoresGrowler"))
            {
                try
                {
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\SportsScoresGrowler");
                }
                catch (Exception e1)
                {
                    MessageBox.Show(String.Concat("There was a problem creating the settings folder: ", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\SportsScoresGrowler", ". The error message was ", e1.Message));
                }
            }

            //Clear settings
            settings.Clear();
            XmlDocument ssgConfigDoc = new XmlDocument();
            try
            {
                // If the file is missing or is not well-formed XML, Load throws, the message box
                // is shown and the document stays empty. SelectNodes below then finds nothing, and
                // every value comes from the defaults.
                ssgConfigDoc.Load(ssgSettingsFile);
            }
            catch (Exception e1)
            {
                MessageBox.Show("Default values have been loaded due problem with the Xml Configuration file : " + ssgSettingsFile
                    + "\n The error returned was :\n" + e1.Message);
            }

            //Get the Xml Configruation values in ssgConfigDoc
            XmlNodeList settingNodes = ssgConfigDoc.SelectNodes("/SportsScoresGrowler/setting");
            foreach (XmlNode _setting in settingNodes)
            {
                // Each setting element needs both a name and a value attribute, and a name
                // repeated in the file makes Add throw.
                settings.Add(_setting.Attributes["name"].InnerText, _setting.Attributes["value"].InnerText);
            }

            //Checks to see if progrma has loaded all updated values, if it didn't - the missing values were not loaded from the settings file and
            //hence, not perent in the settings dictionary - set them to the default values from defaultSetting dictionary.
            foreach (KeyValuePair<string, string> pair in defaultSettings)
            {
                // For example, a file holding only GrowlServerPort=5000 keeps 5000 and gains the
                // other six defaults, such as GrowlServerAddress=localhost.
                if (!settings.ContainsKey(pair.Key))
                {
                    settings.Add(pair.Key, pair.Value);
                }
            }
        
        }

        /// <summary>
        /// Overwrites the file in the folder that LoadAppSettings creates, writing one setting
        /// element per dictionary entry under a SportsScoresGrowler root. This is the same shape
        /// that LoadAppSettings reads back.
        /// </summary>
        public static void SaveSettings()
        {
            //Set up settings file
            XmlTextWriter ssgConfigurationFile = new XmlTextWriter(ssgSettingsFile, null);
            try
            {
                ssgConfigurationFile.Formatting = Formatting.Indented;
                ssgConfigurationFile.WriteStartDocument(false);
                ssgConfigurationFile.WriteStartElement("SportsScoresGrowler");
                //Save settings
                foreach (KeyValuePair<string,string> _setting in settings)
                {
                    ssgConfigurationFile.WriteStartElement("setting");
                    ssgConfigurationFile.WriteAttributeString("name", _setting.Key);
                    ssgConfigurationFile.WriteAttributeString("value", _setting.Value);
                    ssgConfigurationFile.WriteEndElement();
                }
                //Save File
                ssgConfigurationFile.WriteEndElement();
                // Flush and Close are what put the written content on disk and release the file, and
                // Close runs even when a write throws.
                ssgConfigurationFile.Flush();
            }
            finally
            {
                ssgConfigurationFile.Close();
            }
        }
    }
}
