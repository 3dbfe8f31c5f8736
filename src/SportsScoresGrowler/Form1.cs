/*
 * The settings window and tray icon. On load it reads both settings files once, registers with the
 * Growl server, shows the settings, checks for an application update and starts polling the MLB
 * scores feed. The first reply is the initial load, every later one is compared with the last by
 * Mlb.Process. Save writes both files, the watched teams and the startup shortcut, which take effect
 * at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using IWshRuntimeLibrary;
using SportsScoresGrowler.Properties;

namespace SportsScoresGrowler
{
    public partial class Form1 : Form
    {
        public const string mlbScoresUrl = "http://sports.espn.go.com/mlb/bottomline/scores";
        public const string latestVersionUrl = "http://sportsscoresgrowler.example.com/latestversion.txt";
        public const string downloadPageUrl = "http://sportsscoresgrowler.example.com/download.html";
        public static string startupShortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), Growler.growlAppName + ".lnk");

        private bool isInitialLoad = true;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            SettingsFile.LoadSettings(Mlb.mlbSettingsFile);
            Growler.RegisterGrowl();
            notifyIcon.Icon = Resources.Sports_icon1;

            foreach (KeyValuePair<string, Team> entry in Mlb.teamDict)
            {
                teamsCheckedListBox.Items.Add(entry.Key, Mlb.settings[entry.Key] == "True");
            }
            inningFilterComboBox.SelectedItem = Mlb.settings["InningFilter"];
            scoringFilterComboBox.SelectedItem = Mlb.settings["ScoringFilter"];
            growlServerAddressTextBox.Text = SettingsFile.settings["GrowlServerAddress"];
            growlServerPasswordTextBox.Text = SettingsFile.settings["GrowlServerPassword"];
            growlServerPortTextBox.Text = SettingsFile.settings["GrowlServerPort"];
            autostartCheckBox.Checked = SettingsFile.settings["AutostartWithWindows"] == "True";
            updatesCheckBox.Checked = SettingsFile.settings["CheckForApplicationUpdates"] == "True";
            loggingCheckBox.Checked = SettingsFile.settings["EnableLogging"] == "True";
            startMinimizedCheckBox.Checked = SettingsFile.settings["StartMinimized"] == "True";

            if (startMinimizedCheckBox.Checked)
            {
                WindowState = FormWindowState.Minimized;
            }

            if (updatesCheckBox.Checked)
            {
                CheckForApplicationUpdate();
            }

            pollTimer_Tick(this, EventArgs.Empty);
            pollTimer.Start();
        }

        /// <summary>
        /// Fetches the MLB scores feed and hands it to Mlb.Process. A failed fetch is logged and the
        /// next tick tries again, starting afresh with an initial load.
        /// </summary>
        private void pollTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                string responseFromServer = new WebClient().DownloadString(mlbScoresUrl);
                Mlb.Process(responseFromServer, isInitialLoad);
                isInitialLoad = false;
            }
            catch (Exception e1)
            {
                isInitialLoad = true;
                Mlb.Log("There was a problem getting the MLB scores from " + mlbScoresUrl + ": " + e1.Message);
            }
        }

        /// <summary>
        /// Reads the latest version number and, when it is newer than this program's, sends an
        /// Application Update notification that links to the download page.
        /// </summary>
        private void CheckForApplicationUpdate()
        {
            try
            {
                Version latestVersion = new Version(new WebClient().DownloadString(latestVersionUrl).Trim());
                if (latestVersion > Assembly.GetExecutingAssembly().GetName().Version)
                {
                    Growler.SendGrowl("Application Update", null, "Application Update", "Version " + latestVersion + " of " + Growler.growlAppName + " is available.", new Uri(downloadPageUrl));
                }
            }
            catch (Exception e1)
            {
                Mlb.Log("There was a problem checking for an application update at " + latestVersionUrl + ": " + e1.Message);
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < teamsCheckedListBox.Items.Count; i++)
            {
                Mlb.settings[(string)teamsCheckedListBox.Items[i]] = teamsCheckedListBox.GetItemChecked(i) ? "True" : "False";
            }
            Mlb.settings["InningFilter"] = (string)inningFilterComboBox.SelectedItem;
            Mlb.settings["ScoringFilter"] = (string)scoringFilterComboBox.SelectedItem;
            SettingsFile.settings["GrowlServerAddress"] = growlServerAddressTextBox.Text;
            SettingsFile.settings["GrowlServerPassword"] = growlServerPasswordTextBox.Text;
            SettingsFile.settings["GrowlServerPort"] = growlServerPortTextBox.Text;
            SettingsFile.settings["AutostartWithWindows"] = autostartCheckBox.Checked.ToString();
            SettingsFile.settings["CheckForApplicationUpdates"] = updatesCheckBox.Checked.ToString();
            SettingsFile.settings["EnableLogging"] = loggingCheckBox.Checked.ToString();
            SettingsFile.settings["StartMinimized"] = startMinimizedCheckBox.Checked.ToString();

            SettingsFile.SaveSettings();
            Mlb.SaveSettings(Mlb.mlbSettingsFile);
            Mlb.BuildWatchedTeamsList();
            SetAutostart(autostartCheckBox.Checked);
        }

        /// <summary>
        /// Puts a shortcut to this program in the startup folder, or removes it.
        /// </summary>
        private static void SetAutostart(bool autostart)
        {
            if (autostart)
            {
                IWshShortcut shortcut = (IWshShortcut)new WshShell().CreateShortcut(startupShortcut);
                shortcut.TargetPath = Application.ExecutablePath;
                shortcut.Description = Growler.growlAppName;
                shortcut.IconLocation = Application.ExecutablePath;
                shortcut.Save();
            }
            else if (File.Exists(startupShortcut))
            {
                File.Delete(startupShortcut);
            }
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            // Minimized, the window lives in the tray icon only.
            if (WindowState == FormWindowState.Minimized)
            {
                Hide();
            }
        }

        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
        }
    }
}
