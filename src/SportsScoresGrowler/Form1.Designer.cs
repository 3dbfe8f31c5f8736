namespace SportsScoresGrowler
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.pollTimer = new System.Windows.Forms.Timer(this.components);
            this.teamsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.inningFilterLabel = new System.Windows.Forms.Label();
            this.scoringFilterLabel = new System.Windows.Forms.Label();
            this.growlServerAddressLabel = new System.Windows.Forms.Label();
            this.growlServerPasswordLabel = new System.Windows.Forms.Label();
            this.growlServerPortLabel = new System.Windows.Forms.Label();
            this.inningFilterComboBox = new System.Windows.Forms.ComboBox();
            this.scoringFilterComboBox = new System.Windows.Forms.ComboBox();
            this.growlServerAddressTextBox = new System.Windows.Forms.TextBox();
            this.growlServerPasswordTextBox = new System.Windows.Forms.TextBox();
            this.growlServerPortTextBox = new System.Windows.Forms.TextBox();
            this.autostartCheckBox = new System.Windows.Forms.CheckBox();
            this.updatesCheckBox = new System.Windows.Forms.CheckBox();
            this.loggingCheckBox = new System.Windows.Forms.CheckBox();
            this.startMinimizedCheckBox = new System.Windows.Forms.CheckBox();
            this.saveButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.Text = "Sports Scores Growler";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // pollTimer
            // 
            this.pollTimer.Interval = 30000;
            this.pollTimer.Tick += new System.EventHandler(this.pollTimer_Tick);
            // 
            // teamsCheckedListBox
            // 
            this.teamsCheckedListBox.Location = new System.Drawing.Point(12, 12);
            this.teamsCheckedListBox.Name = "teamsCheckedListBox";
            this.teamsCheckedListBox.Size = new System.Drawing.Size(180, 424);
            this.teamsCheckedListBox.CheckOnClick = true;
            // 
            // inningFilterLabel
            // 
            this.inningFilterLabel.Location = new System.Drawing.Point(208, 12);
            this.inningFilterLabel.Name = "inningFilterLabel";
            this.inningFilterLabel.Size = new System.Drawing.Size(240, 16);
            this.inningFilterLabel.Text = "Inning filter";
            // 
            // scoringFilterLabel
            // 
            this.scoringFilterLabel.Location = new System.Drawing.Point(208, 62);
            this.scoringFilterLabel.Name = "scoringFilterLabel";
            this.scoringFilterLabel.Size = new System.Drawing.Size(240, 16);
            this.scoringFilterLabel.Text = "Scoring filter";
            // 
            // growlServerAddressLabel
            // 
            this.growlServerAddressLabel.Location = new System.Drawing.Point(208, 112);
            this.growlServerAddressLabel.Name = "growlServerAddressLabel";
            this.growlServerAddressLabel.Size = new System.Drawing.Size(240, 16);
            this.growlServerAddressLabel.Text = "Growl server address";
            // 
            // growlServerPasswordLabel
            // 
            this.growlServerPasswordLabel.Location = new System.Drawing.Point(208, 162);
            this.growlServerPasswordLabel.Name = "growlServerPasswordLabel";
            this.growlServerPasswordLabel.Size = new System.Drawing.Size(240, 16);
            this.growlServerPasswordLabel.Text = "Growl server password";
            // 
            // growlServerPortLabel
            // 
            this.growlServerPortLabel.Location = new System.Drawing.Point(208, 212);
            this.growlServerPortLabel.Name = "growlServerPortLabel";
            this.growlServerPortLabel.Size = new System.Drawing.Size(240, 16);
            this.growlServerPortLabel.Text = "Growl server port";
            // 
            // inningFilterComboBox
            // 
            this.inningFilterComboBox.Location = new System.Drawing.Point(208, 30);
            this.inningFilterComboBox.Name = "inningFilterComboBox";
            this.inningFilterComboBox.Size = new System.Drawing.Size(240, 21);
            this.inningFilterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.inningFilterComboBox.Items.AddRange(new object[] { "FinalScore", "5thAndFinalScore", "TopOfEachInning", "EachHalfInning", "EachOut" });
            // 
            // scoringFilterComboBox
            // 
            this.scoringFilterComboBox.Location = new System.Drawing.Point(208, 80);
            this.scoringFilterComboBox.Name = "scoringFilterComboBox";
            this.scoringFilterComboBox.Size = new System.Drawing.Size(240, 21);
            this.scoringFilterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scoringFilterComboBox.Items.AddRange(new object[] { "ScoreChangesAndInningEvents", "ScoreChangesOnly", "DoNotNotifyScoreChanges" });
            // 
            // growlServerAddressTextBox
            // 
            this.growlServerAddressTextBox.Location = new System.Drawing.Point(208, 130);
            this.growlServerAddressTextBox.Name = "growlServerAddressTextBox";
            this.growlServerAddressTextBox.Size = new System.Drawing.Size(240, 20);
            // 
            // growlServerPasswordTextBox
            // 
            this.growlServerPasswordTextBox.Location = new System.Drawing.Point(208, 180);
            this.growlServerPasswordTextBox.Name = "growlServerPasswordTextBox";
            this.growlServerPasswordTextBox.Size = new System.Drawing.Size(240, 20);
            this.growlServerPasswordTextBox.UseSystemPasswordChar = true;
            // 
            // growlServerPortTextBox
            // 
            this.growlServerPortTextBox.Location = new System.Drawing.Point(208, 230);
            this.growlServerPortTextBox.Name = "growlServerPortTextBox";
            this.growlServerPortTextBox.Size = new System.Drawing.Size(240, 20);
            // 
            // autostartCheckBox
            // 
            this.autostartCheckBox.Location = new System.Drawing.Point(208, 270);
            this.autostartCheckBox.Name = "autostartCheckBox";
            this.autostartCheckBox.Size = new System.Drawing.Size(240, 24);
            this.autostartCheckBox.Text = "Start with Windows";
            // 
            // updatesCheckBox
            // 
            this.updatesCheckBox.Location = new System.Drawing.Point(208, 300);
            this.updatesCheckBox.Name = "updatesCheckBox";
            this.updatesCheckBox.Size = new System.Drawing.Size(240, 24);
            this.updatesCheckBox.Text = "Check for application updates";
            // 
            // loggingCheckBox
            // 
            this.loggingCheckBox.Location = new System.Drawing.Point(208, 330);
            this.loggingCheckBox.Name = "loggingCheckBox";
            this.loggingCheckBox.Size = new System.Drawing.Size(240, 24);
            this.loggingCheckBox.Text = "Enable logging";
            // 
            // startMinimizedCheckBox
            // 
            this.startMinimizedCheckBox.Location = new System.Drawing.Point(208, 360);
            this.startMinimizedCheckBox.Name = "startMinimizedCheckBox";
            this.startMinimizedCheckBox.Size = new System.Drawing.Size(240, 24);
            this.startMinimizedCheckBox.Text = "Start minimized";
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(373, 410);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 26);
            this.saveButton.Text = "Save";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(460, 448);
            this.Controls.Add(this.teamsCheckedListBox);
            this.Controls.Add(this.inningFilterLabel);
            this.Controls.Add(this.scoringFilterLabel);
            this.Controls.Add(this.growlServerAddressLabel);
            this.Controls.Add(this.growlServerPasswordLabel);
            this.Controls.Add(this.growlServerPortLabel);
            this.Controls.Add(this.inningFilterComboBox);
            this.Controls.Add(this.scoringFilterComboBox);
            this.Controls.Add(this.growlServerAddressTextBox);
            this.Controls.Add(this.growlServerPasswordTextBox);
            this.Controls.Add(this.growlServerPortTextBox);
            this.Controls.Add(this.autostartCheckBox);
            this.Controls.Add(this.updatesCheckBox);
            this.Controls.Add(this.loggingCheckBox);
            this.Controls.Add(this.startMinimizedCheckBox);
            this.Controls.Add(this.saveButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Sports Scores Growler";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.Timer pollTimer;
        private System.Windows.Forms.CheckedListBox teamsCheckedListBox;
        private System.Windows.Forms.Label inningFilterLabel;
        private System.Windows.Forms.Label scoringFilterLabel;
        private System.Windows.Forms.Label growlServerAddressLabel;
        private System.Windows.Forms.Label growlServerPasswordLabel;
        private System.Windows.Forms.Label growlServerPortLabel;
        private System.Windows.Forms.ComboBox inningFilterComboBox;
        private System.Windows.Forms.ComboBox scoringFilterComboBox;
        private System.Windows.Forms.TextBox growlServerAddressTextBox;
        private System.Windows.Forms.TextBox growlServerPasswordTextBox;
        private System.Windows.Forms.TextBox growlServerPortTextBox;
        private System.Windows.Forms.CheckBox autostartCheckBox;
        private System.Windows.Forms.CheckBox updatesCheckBox;
        private System.Windows.Forms.CheckBox loggingCheckBox;
        private System.Windows.Forms.CheckBox startMinimizedCheckBox;
        private System.Windows.Forms.Button saveButton;
    }
}
