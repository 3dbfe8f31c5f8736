/*
 * One test a job of the program, each from its start: the window, the poll of the scores feed, the
 * filters that decide on a notification, saving the settings and what each setting changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SportsScoresGrowler.Tests
{
    /// <summary>
    /// Each test writes both settings files through TestRun.WriteSettings, opens a Form1 with
    /// TestRun.Start, drives it through its controls or its private handlers and then checks what
    /// came out: the Growl messages received, the saved XML, the log file or the startup shortcut.
    /// The scores feed the form fetches is served from TestRun.web.files, so a test changes a game
    /// by replacing that entry before it raises a timer tick. Mlb, SettingsFile and TestRun hold
    /// static state across tests, which is why the assembly turns parallel runs off.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// Same path as in Form1.mlbScoresUrl, so the entry stored under it answers the form's
        /// fetch of the scores feed.
        /// </summary>
        private const string feedPath = "/mlb/bottomline/scores";
        /// <summary>
        /// A test that restarts the form disposes the earlier one itself; Dispose only reaches the
        /// last.
        /// </summary>
        private Form1 form;

        public void Dispose()
        {
            // Null when the test failed before TestRun.Start returned.
            form?.Dispose();
        }

        /// <summary>
        /// The feed with a Philadelphia at NY Mets game and a Boston at NY Yankees game.
        /// </summary>
        private static string Feed(string philadelphia, string philadelphiaOuts, string boston = "Boston 1   NY Yankees 0 (TOP 3RD)")
        {
            // Spaces become %20 because the feed is a query string; for example "Philadelphia 4
            // NY Mets 2" goes in as Philadelphia%204%20%20%20NY%20Mets%202, and mlb_s_count=2
            // matches the two games.
            return ("&mlb_s_stamp=1&mlb_s_left1=" + philadelphia + "&mlb_s_right1_count=1&mlb_s_right1_1=R.Howard AB, " + philadelphiaOuts
                + "&mlb_s_left2=" + boston + "&mlb_s_right2_count=1&mlb_s_right2_1=D.Ortiz AB, 2 outs&mlb_s_count=2&mlb_s_loaded=true").Replace(" ", "%20");
        }

        private void Poll(string feed)
        {
            TestRun.web.files[feedPath] = feed;
            // Raising the tick directly runs one poll at once, without waiting for the timer's
            // 30-second interval.
            form.Raise("pollTimer_Tick", EventArgs.Empty);
        }

        private static string Setting(string file, string name)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(TestRun.folder, file));
            // SelectSingleNode returns null for a setting missing from the file, so .Value then
            // throws and fails the test.
            return document.SelectSingleNode("//setting[@name='" + name + "']/@value").Value;
        }

        [Fact]
        public void StartShowsTheSettingsAndRegistersWithGrowl()
        {
            // The first argument goes to SportsScoresGrowler.xml and the second to the MLB file;
            // only Boston is set, and the test expects every team left out of the file to show
            // ticked, as Toronto does.
            TestRun.WriteSettings("", "<setting name=\"Boston\" value=\"False\"/>");
            form = TestRun.Start();

            CheckedListBox teams = form.Find<CheckedListBox>("teamsCheckedListBox");
            Assert.Equal(Mlb.teamDict.Count, teams.Items.Count);
            Assert.False(teams.GetItemChecked(teams.Items.IndexOf("Boston")));
            Assert.True(teams.GetItemChecked(teams.Items.IndexOf("Toronto")));
            // The registration must name the application and both notification types, and must
            // arrive exactly once.
            Assert.Single(TestRun.growl.WaitFor("GNTP/1.0 REGISTER", "Application-Name: Sports Scores Growler", "Notification-Name: MLB", "Notification-Name: Application Update"));
            // The tray icon is a private designer field, so it is read by reflection.
            NotifyIcon trayIcon = (NotifyIcon)typeof(Form1).GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            Assert.True(trayIcon.Visible);
            Assert.NotNull(trayIcon.Icon);
        }

        [Fact]
        public void APollNotifiesAWatchedGamesChangeAndAFailedFetchStartsAfresh()
        {
            TestRun.WriteSettings("", "");
            // Set before Start, so the poll in Form1_Load is the initial load with Philadelphia at
            // 3 and the next poll at 4 is compared with it and notified.
            TestRun.web.files[feedPath] = Feed("Philadelphia 3   NY Mets 2 (TOP 5TH)", "2 outs");
            form = TestRun.Start();

            Poll(Feed("Philadelphia 4   NY Mets 2 (TOP 5TH)", "2 outs"));
            Assert.Single(TestRun.growl.WaitFor("GNTP/1.0 NOTIFY", "Notification-Name: MLB", "Scoring change", "Philadelphia 4   NY Mets 2 (TOP 5TH): 2 outs"));

            // Without a feed the fetch fails, and the catch in pollTimer_Tick sets isInitialLoad
            // again: the poll at 5 is then an initial load and not notified, while 6, compared
            // with 5, is.
            TestRun.web.files.Remove(feedPath);
            form.Raise("pollTimer_Tick", EventArgs.Empty);
            Poll(Feed("Philadelphia 5   NY Mets 2 (TOP 5TH)", "2 outs"));
            Poll(Feed("Philadelphia 6   NY Mets 2 (TOP 5TH)", "2 outs"));
            Assert.Single(TestRun.growl.WaitFor("GNTP/1.0 NOTIFY", "Philadelphia 6"));
            Assert.DoesNotContain(TestRun.growl.Received(), m => m.Contains("Philadelphia 5"));

            // A game that the last poll lacked, then a delayed one with no inning, break no poll.
            Func<string, string, string> withThirdGame = (feed, game) => feed.Replace("&mlb_s_count=2",
                "&mlb_s_left3=" + game.Replace(" ", "%20") + "&mlb_s_right3_count=0&mlb_s_count=3");
            // The Toronto game is absent from the previous poll, and the next poll reports it
            // DELAYED with no inning; the Philadelphia change at 8 must still come through.
            Poll(withThirdGame(Feed("Philadelphia 7   NY Mets 2 (TOP 5TH)", "2 outs"), "Toronto 0   Baltimore 0 (TOP 1ST)"));
            Poll(withThirdGame(Feed("Philadelphia 8   NY Mets 2 (TOP 5TH)", "2 outs"), "Toronto 0   Baltimore 0 DELAYED"));
            Assert.Single(TestRun.growl.WaitFor("GNTP/1.0 NOTIFY", "Philadelphia 8"));
        }

        [Fact]
        public void AnUntickedTeamIsNotNotifiedFromTheNextPoll()
        {
            TestRun.WriteSettings("", "");
            TestRun.web.files[feedPath] = Feed("Philadelphia 3   NY Mets 2 (TOP 5TH)", "2 outs");
            form = TestRun.Start();
            CheckedListBox teams = form.Find<CheckedListBox>("teamsCheckedListBox");
            // Both teams of the Philadelphia game are unticked; saving rebuilds the watched teams
            // at once, so the very next poll already leaves them out while Boston, still ticked,
            // is notified.
            teams.SetItemChecked(teams.Items.IndexOf("Philadelphia"), false);
            teams.SetItemChecked(teams.Items.IndexOf("NY Mets"), false);
            form.Find<Button>("saveButton").PerformClick();

            Poll(Feed("Philadelphia 4   NY Mets 2 (TOP 5TH)", "2 outs", "Boston 2   NY Yankees 0 (TOP 3RD)"));
            Assert.Single(TestRun.growl.WaitFor("GNTP/1.0 NOTIFY", "Boston 2"));
            Assert.DoesNotContain(TestRun.growl.Received(), m => m.Contains("Philadelphia"));
        }

        /// <summary>
        /// Each row gives the last game and outs, the new game and outs, both filters and the
        /// expected title, or null for no notification; for example BOT 4TH to TOP 5TH gives "Top
        /// of Inning" with TopOfEachInning, "Top of the 5th" with 5thAndFinalScore and nothing with
        /// FinalScore.
        /// </summary>
        [Theory]
        [InlineData("3   NY Mets 2 (BOT 4TH)", "2 outs", "3   NY Mets 2 (TOP 5TH)", "0 outs", "TopOfEachInning", "ScoreChangesAndInningEvents", "Top of Inning")]
        [InlineData("3   NY Mets 2 (BOT 4TH)", "2 outs", "3   NY Mets 2 (TOP 5TH)", "0 outs", "5thAndFinalScore", "ScoreChangesAndInningEvents", "Top of the 5th")]
        [InlineData("3   NY Mets 2 (BOT 4TH)", "2 outs", "3   NY Mets 2 (TOP 5TH)", "0 outs", "FinalScore", "ScoreChangesAndInningEvents", null)]
        [InlineData("3   NY Mets 2 (TOP 5TH)", "2 outs", "3   NY Mets 2 (BOT 5TH)", "0 outs", "EachHalfInning", "ScoreChangesAndInningEvents", "Bottom of Inning")]
        [InlineData("3   NY Mets 2 (TOP 5TH)", "2 outs", "3   NY Mets 2 (BOT 5TH)", "0 outs", "TopOfEachInning", "ScoreChangesAndInningEvents", null)]
        [InlineData("3   NY Mets 2 (TOP 5TH)", "0 outs", "3   NY Mets 2 (TOP 5TH)", "2 outs", "EachOut", "ScoreChangesAndInningEvents", "Outs Changed")]
        [InlineData("3   NY Mets 2 (TOP 5TH)", "0 outs", "3   NY Mets 2 (TOP 5TH)", "2 outs", "EachHalfInning", "ScoreChangesAndInningEvents", null)]
        [InlineData("3   NY Mets 2 (TOP 5TH)", "0 outs", "3   NY Mets 2 (TOP 5TH)", "2 outs", "EachOut", "ScoreChangesOnly", null)]
        [InlineData("3   NY Mets 2 (TOP 5TH)", "2 outs", "4   NY Mets 2 (TOP 5TH)", "2 outs", "FinalScore", "ScoreChangesOnly", "Scoring change")]
        [InlineData("3   NY Mets 2 (TOP 5TH)", "2 outs", "4   NY Mets 2 (TOP 5TH)", "2 outs", "EachOut", "DoNotNotifyScoreChanges", null)]
        [InlineData("3   NY Mets 2 (BOT 9TH)", "2 outs", "3   NY Mets 2 (FINAL)", "", "FinalScore", "DoNotNotifyScoreChanges", "Final Score")]
        public void TheFiltersDecideOnTheNotification(string lastGame, string lastOuts, string game, string outs, string inningFilter, string scoringFilter, string title)
        {
            // Logging is switched on so the decision can be read back from the log.
            TestRun.WriteSettings("<setting name=\"EnableLogging\" value=\"True\"/>",
                "<setting name=\"InningFilter\" value=\"" + inningFilter + "\"/><setting name=\"ScoringFilter\" value=\"" + scoringFilter + "\"/>");
            form = TestRun.Start();
            // Deleted after the start, so only lines from the two Process calls below are
            // searched.
            File.Delete(SettingsFile._logFile);

            // Calling Mlb.Process directly sets the compared pair exactly, without going through
            // the feed or the timer.
            Mlb.Process(Feed("Philadelphia " + lastGame, lastOuts), true);
            Mlb.Process(Feed("Philadelphia " + game, outs), false);

            string notified = File.ReadAllLines(SettingsFile._logFile).FirstOrDefault(l => l.Contains("Notifying now: title= "));
            // The title is the text between "title= " and ", message="; a line holding "title=
            // Final Score, message=..." yields "Final Score".
            Assert.Equal(title, notified == null ? null : notified.Split(new[] { "title= ", ", message=" }, StringSplitOptions.None)[1]);
        }

        [Fact]
        public void SaveWritesBothFilesAndTheNextStartReadsThemBack()
        {
            TestRun.WriteSettings("", "");
            form = TestRun.Start();
            CheckedListBox teams = form.Find<CheckedListBox>("teamsCheckedListBox");
            teams.SetItemChecked(teams.Items.IndexOf("Seattle"), false);
            form.Find<ComboBox>("inningFilterComboBox").SelectedItem = "EachOut";
            form.Find<ComboBox>("scoringFilterComboBox").SelectedItem = "ScoreChangesOnly";
            form.Find<TextBox>("growlServerAddressTextBox").Text = "127.0.0.1";
            form.Find<CheckBox>("updatesCheckBox").Checked = false;
            // One change of each kind of control, then a single save writes both files.
            form.Find<Button>("saveButton").PerformClick();

            Assert.Equal("False", Setting("mlbSportsScoresGrowler.xml", "Seattle"));
            Assert.Equal("EachOut", Setting("mlbSportsScoresGrowler.xml", "InningFilter"));
            Assert.Equal("127.0.0.1", Setting("SportsScoresGrowler.xml", "GrowlServerAddress"));
            Assert.Equal("False", Setting("SportsScoresGrowler.xml", "CheckForApplicationUpdates"));

            form.Dispose();
            // A fresh start must show the saved values, proving Form1_Load reads back what
            // saveButton_Click wrote.
            form = TestRun.Start();
            teams = form.Find<CheckedListBox>("teamsCheckedListBox");
            Assert.False(teams.GetItemChecked(teams.Items.IndexOf("Seattle")));
            Assert.Equal("EachOut", form.Find<ComboBox>("inningFilterComboBox").SelectedItem);
            Assert.Equal("ScoreChangesOnly", form.Find<ComboBox>("scoringFilterComboBox").SelectedItem);
            Assert.Equal("127.0.0.1", form.Find<TextBox>("growlServerAddressTextBox").Text);
            Assert.False(form.Find<CheckBox>("updatesCheckBox").Checked);
        }

        [Fact]
        public void TheSavedGrowlServerTakesTheNextNotification()
        {
            GrowlListener otherServer = new GrowlListener();
            TestRun.WriteSettings("", "");
            TestRun.web.files[feedPath] = Feed("Philadelphia 3   NY Mets 2 (TOP 5TH)", "2 outs");
            form = TestRun.Start();
            // Sending to a second listener on its own port shows the saved port takes effect
            // without a restart.
            form.Find<TextBox>("growlServerPortTextBox").Text = otherServer.port.ToString();
            form.Find<TextBox>("growlServerPasswordTextBox").Text = "secret";
            form.Find<Button>("saveButton").PerformClick();

            Poll(Feed("Philadelphia 4   NY Mets 2 (TOP 5TH)", "2 outs"));
            // With a password set, the GNTP NOTIFY line carries encryption NONE followed by an MD5
            // key hash.
            Assert.Single(otherServer.WaitFor("GNTP/1.0 NOTIFY NONE MD5:", "Philadelphia 4"));
        }

        [Fact]
        public void StartWithWindowsSavesTheStartupShortcutAndUntickedRemovesIt()
        {
            TestRun.WriteSettings("", "");
            form = TestRun.Start();
            form.Find<CheckBox>("autostartCheckBox").Checked = true;
            form.Find<Button>("saveButton").PerformClick();
            // WshShortcut.Save writes the shortcut as lines of the form TargetPath=..., so the
            // target can be checked as text.
            Assert.Contains("TargetPath=" + Application.ExecutablePath, File.ReadAllLines(Form1.startupShortcut));

            form.Find<CheckBox>("autostartCheckBox").Checked = false;
            form.Find<Button>("saveButton").PerformClick();
            // Unticking deletes the file rather than leaving an empty shortcut.
            Assert.False(File.Exists(Form1.startupShortcut));
        }

        [Fact]
        public void StartMinimizedStartsInTheTrayThatBringsTheWindowBack()
        {
            TestRun.WriteSettings("<setting name=\"StartMinimized\" value=\"True\"/>", "");
            form = TestRun.Start();
            // Minimized at load, Form1_Resize hides the window, so it is not visible.
            Assert.False(form.Visible);
            Assert.True(form.Find<CheckBox>("startMinimizedCheckBox").Checked);

            // A tray click must show the window again and restore it to Normal.
            form.Raise("notifyIcon_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.True(form.Visible);
            Assert.Equal(FormWindowState.Normal, form.WindowState);
        }

        [Fact]
        public void TheLogIsWrittenOnlyWithLoggingEnabled()
        {
            TestRun.WriteSettings("", "");
            form = TestRun.Start();
            File.Delete(SettingsFile._logFile);
            // Logging is off by default, so this call must not create the log file.
            Mlb.Log("not enabled");
            Assert.False(File.Exists(SettingsFile._logFile));

            form.Find<CheckBox>("loggingCheckBox").Checked = true;
            form.Find<Button>("saveButton").PerformClick();
            Mlb.Log("enabled");
            // Mlb.Log prefixes its text, so only the end of the last line is compared.
            Assert.EndsWith(":enabled", File.ReadAllText(SettingsFile._logFile).Trim());
        }

        [Fact]
        public void ANewerVersionIsNotifiedWithTheDownloadPage()
        {
            TestRun.web.files["/latestversion.txt"] = "1.0.0.0";
            TestRun.WriteSettings("", "");
            form = TestRun.Start();
            TestRun.growl.WaitFor("GNTP/1.0 REGISTER");
            // Waits a second so that a late update notification would already have arrived before
            // asserting there is none.
            Thread.Sleep(1000);
            Assert.DoesNotContain(TestRun.growl.Received(), m => m.Contains("GNTP/1.0 NOTIFY"));

            form.Dispose();
            // The trailing newline is removed by Trim in CheckForApplicationUpdate; 1.0.1 has
            // build 1, so it compares greater than a version such as 1.0.0.0.
            TestRun.web.files["/latestversion.txt"] = "1.0.1\n";
            form = TestRun.Start();
            Assert.Single(TestRun.growl.WaitFor("GNTP/1.0 NOTIFY", "Notification-Name: Application Update", "1.0.1",
                "Notification-Callback-Target: " + Form1.downloadPageUrl));
            // Removed so later tests find no version file and their update checks fail and are
            // logged instead of notifying.
            TestRun.web.files.Remove("/latestversion.txt");
        }
    }
}
