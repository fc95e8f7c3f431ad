/*
 * Wraps the Upd.Comp AutoUpdate component in a small window that shows its state. CheckForUpdate
 * shows the window and starts a status check. The component's events then rewrite the two labels
 * and switch between the settings panel (panel1) and the progress panel (panelProgress). The
 * button handlers turn the component's current mode into the next action. Closing only hides the
 * window, so its updater keeps running, and the prompt interval is kept in sync with the combo box
 * in both directions.
 */
namespace ObnoBex {
  using Upd.Comp;

  public class FormUpdate : System.Windows.Forms.Form {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.LinkLabel linkLabel1;
    private System.Windows.Forms.Label labelStatus;
    public System.Windows.Forms.Label labelTopic;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox comboBoxPromptInterval;
    private System.Windows.Forms.Button buttonAction;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Panel panelProgress;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.ProgressBar progressBar;
    /// <summary>
    /// The updater component; every label and panel change after CheckForUpdate comes from its
    /// events.
    /// </summary>
    private AutoUpdate autoUpdate;
    private System.Windows.Forms.Label labelLicenseStatus;

    public FormUpdate() {
      InitializeComponent();
      // 使用者代碼
      labelLicenseStatus.Text = "使用者代碼:" + frmMain.UserID.ToString();
      // Setting the index raises SelectedIndexChanged, which already copies it into
      // PromptInterval; the cast relies on the combo's item order matching TPromptInterval.
      comboBoxPromptInterval.SelectedIndex = 1;
      autoUpdate.Setting.PromptInterval = (TPromptInterval)comboBoxPromptInterval.SelectedIndex;
    }

    ~FormUpdate() {
      autoUpdate.Close();
    }

    /// <summary>
    /// Resets the window to the settings panel before showing it, so text left over from an earlier
    /// download does not linger; the check's result arrives later through OnReadyDownload,
    /// OnUpToDate or OnError.
    /// </summary>
    public void CheckForUpdate() {
      labelTopic.Text = "更新程式資料";
      labelStatus.Text = "";
      panelProgress.Visible = false;
      panel1.Visible = true;
      labelLicenseStatus.Text = "使用者代碼:" + frmMain.UserID.ToString();
      Show();
      Activate();
      autoUpdate.SetAction(TAction.CheckStatus);
    }

    /// <summary>
    /// Returns 0 once the ID is given to both the updater's setting and the updater itself, and 1
    /// after showing an error box; an ID of zero is refused.
    /// </summary>
    public int EnterSubscribedUserID() {
      int nUserID = 0;
      string sUserID = "";

      if (frmMain.UserID == 0) {
        System.Windows.Forms.MessageBox.Show("使用者代碼為零, 未經過程式初始化", "程式錯誤", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
        return 1;
      } else {
        sUserID = frmMain.UserID.ToString();
      }

      if (int.TryParse(sUserID, out nUserID)) {
        autoUpdate.Setting.UserID = nUserID;
        autoUpdate.UserID = nUserID;
        return 0;
      } else {
        System.Windows.Forms.MessageBox.Show("使用者代碼不合格式:" + sUserID, "錯誤", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
        return 1;
      }
    }

    private void FormUpdate_Shown(object sender, System.EventArgs e) {
      // Restores the saved interval each time the window appears; the index change writes the same
      // value back through SelectedIndexChanged.
      comboBoxPromptInterval.SelectedIndex = (int)autoUpdate.Setting.PromptInterval;
    }

    private void FormUpdate_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
      // Cancelling the close keeps this instance and its updater alive; the window is only hidden.
      e.Cancel = true;
      Hide();
    }

    private void buttonAction_Click(object sender, System.EventArgs e) {
      // Install mode leads to installing, Download mode to downloading, and any other mode to a
      // fresh status check.
      switch (autoUpdate.Mode) {
        case TMode.Install:
          autoUpdate.SetAction(TAction.Install);
          break ;
        case TMode.Download:
          autoUpdate.SetAction(TAction.Download);
          break ;
        default :
          autoUpdate.SetAction(TAction.CheckStatus);
          break ;
      }
    }

    private void buttonClose_Click(object sender, System.EventArgs e) {
      Hide();
    }

    private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
      try {
        // Opens the update description address through the shell; any failure is reported in a box
        // rather than thrown.
        System.Diagnostics.Process.Start(autoUpdate.Status.DescriptionURL);
      } catch (System.Exception ex) {
        System.Windows.Forms.MessageBox.Show("ProcessStart error:" + ex.ToString());
      }
    }

    private void buttonCancel_Click(object sender, System.EventArgs e) {
      autoUpdate.SetAction(TAction.CancelDownload);
    }

    private void comboBoxPromptInterval_SelectedIndexChanged(object sender, System.EventArgs e) {
      // The six items map by position onto TPromptInterval, so index 1 is the second value.
      autoUpdate.Setting.PromptInterval = (TPromptInterval)comboBoxPromptInterval.SelectedIndex;
    }

    private void autoUpdate_OnDownloadAbort(object sender, System.EventArgs e) {
      labelTopic.Text = "下載已取消";
    }

    private void autoUpdate_OnDownloadFail(object sender, ErrorEventArgs e) {
      labelTopic.Text = e.ErrStr;
    }

    private void autoUpdate_OnDownloadProgress(object sender, DownloadProgressEventArgs e) {
      // Switches to the progress panel on every progress event.
      labelTopic.Text = "下載程式而已... ";
      labelStatus.Text = e.Percent.ToString() + "% completed, "
                         + e.Text + "transferred.";
      panelProgress.Visible = true;
      panel1.Visible = false;
      // Maximum is set before Value because a ProgressBar throws when Value exceeds Maximum; for
      // example, Total 2000000 and Received 500000 fill a quarter of the bar.
      progressBar.Maximum = (int)e.Total;
      progressBar.Value = (int)e.Received;
    }

    private void autoUpdate_OnDownloadSuccess(object sender, System.EventArgs e) {
      labelTopic.Text = "更新程式已完成下載";
    }

    private void autoUpdate_OnError(object sender, Upd.Comp.ErrorEventArgs e) {
      System.Windows.Forms.MessageBox.Show(e.ErrStr, "錯誤", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
    }

    private void autoUpdate_OnInitialize(object sender, UpdaterEventArgs e) {
      labelTopic.Text = "";
      labelStatus.Text = "";
      panelProgress.Visible = false;
      panel1.Visible = true;
      // A stored ID of zero leaves the updater's current ID unchanged.
      if (e.Setting.UserID != 0) {
        autoUpdate.UserID = e.Setting.UserID;
      }
    }

    private void autoUpdate_OnReadyDownload(object sender, UpdaterEventArgs e) {
      labelTopic.Text = "有新版程式可供下載";
      labelStatus.Text = e.Status.Title + ", " + e.Status.VersionStr
                         + "  (" + e.Status.DownloadSizeStr;
      panelProgress.Visible = false;
      panel1.Visible = true;
      // Show brings the window back even after the user has hidden it, so a ready download is
      // always offered.
      Show();
      Activate();
    }

    private void autoUpdate_OnReadyInstall(object sender, UpdaterEventArgs e) {
      labelTopic.Text = "已完成下載更新程式, 可開始安裝";
      labelStatus.Text = e.Status.Title + ", " + e.Status.VersionStr;
      panelProgress.Visible = false;
      panel1.Visible = true;
      Show();
      Activate();
    }

    private void autoUpdate_OnTerminate(object sender, System.EventArgs e) {
      // Ends the message loop of the calling thread, closing its windows.
      System.Windows.Forms.Application.ExitThread();
    }

    private void autoUpdate_OnUpToDate(object sender, UpdaterEventArgs e) {
      labelTopic.Text = e.Status.Title + ", 更新已是最新版";
      labelStatus.Text = "";
      panelProgress.Visible = false;
      panel1.Visible = true;
      // Unlike the ready handlers, this one does not call Show.
      Activate();
    }


    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      Upd.Comp.Updater updater1 = new Upd.Comp.Updater();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUpdate));
      this.labelTopic = new System.Windows.Forms.Label();
      this.linkLabel1 = new System.Windows.Forms.LinkLabel();
      this.labelStatus = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.comboBoxPromptInterval = new System.Windows.Forms.ComboBox();
      this.buttonAction = new System.Windows.Forms.Button();
      this.buttonClose = new System.Windows.Forms.Button();
      this.panelProgress = new System.Windows.Forms.Panel();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.autoUpdate = new Upd.Comp.AutoUpdate(this.components);
      this.labelLicenseStatus = new System.Windows.Forms.Label();
      this.panel1.SuspendLayout();
      this.panelProgress.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.autoUpdate)).BeginInit();
      this.SuspendLayout();
      // 
      // labelTopic
      // 
      this.labelTopic.AutoSize = true;
      this.labelTopic.Location = new System.Drawing.Point(14, 14);
      this.labelTopic.Name = "labelTopic";
      this.labelTopic.Size = new System.Drawing.Size(36, 15);
      this.labelTopic.TabIndex = 0;
      this.labelTopic.Text = "labelTopic";
      // 
      // linkLabel1
      // 
      this.linkLabel1.AutoSize = true;
      this.linkLabel1.Font = new System.Drawing.Font("新細明體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.linkLabel1.Location = new System.Drawing.Point(261, 149);
      this.linkLabel1.Name = "linkLabel1";
      this.linkLabel1.Size = new System.Drawing.Size(98, 16);
      this.linkLabel1.TabIndex = 1;
      this.linkLabel1.TabStop = true;
      this.linkLabel1.Text = "閱讀更新內容";
      this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
      // 
      // labelStatus
      // 
      this.labelStatus.AutoSize = true;
      this.labelStatus.Font = new System.Drawing.Font("新細明體", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(222)));
      this.labelStatus.Location = new System.Drawing.Point(14, 37);
      this.labelStatus.Name = "labelStatus";
      this.labelStatus.Size = new System.Drawing.Size(29, 13);
      this.labelStatus.TabIndex = 2;
      this.labelStatus.Text = "label2";
      // 
      // panel1
      // 
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panel1.Controls.Add(this.label1);
      this.panel1.Controls.Add(this.comboBoxPromptInterval);
      this.panel1.Controls.Add(this.buttonAction);
      this.panel1.Controls.Add(this.buttonClose);
      this.panel1.Location = new System.Drawing.Point(0, 81);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(388, 60);
      this.panel1.TabIndex = 9;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(14, 2);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(85, 15);
      this.label1.TabIndex = 10;
      this.label1.Text = "提示週期:";
      // 
      // comboBoxPromptInterval
      // 
      this.comboBoxPromptInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxPromptInterval.FormattingEnabled = true;
      this.comboBoxPromptInterval.Items.AddRange(new object[] {
            "天",
            "週",
            "月",
            "年",
            "選項5",
            "選項6"});
      this.comboBoxPromptInterval.Location = new System.Drawing.Point(14, 21);
      this.comboBoxPromptInterval.Name = "comboBoxPromptInterval";
      this.comboBoxPromptInterval.Size = new System.Drawing.Size(116, 23);
      this.comboBoxPromptInterval.TabIndex = 9;
      this.comboBoxPromptInterval.SelectedIndexChanged += new System.EventHandler(this.comboBoxPromptInterval_SelectedIndexChanged);
      // 
      // buttonAction
      // 
      this.buttonAction.Location = new System.Drawing.Point(191, 21);
      this.buttonAction.Name = "buttonAction";
      this.buttonAction.Size = new System.Drawing.Size(87, 27);
      this.buttonAction.TabIndex = 8;
      this.buttonAction.Text = "授權";
      this.buttonAction.UseVisualStyleBackColor = true;
      this.buttonAction.Click += new System.EventHandler(this.buttonClose_Click);
      // 
      // buttonClose
      // 
      this.buttonClose.Location = new System.Drawing.Point(289, 21);
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.Size = new System.Drawing.Size(87, 27);
      this.buttonClose.TabIndex = 7;
      this.buttonClose.Text = "下一步";
      this.buttonClose.UseVisualStyleBackColor = true;
      this.buttonClose.Click += new System.EventHandler(this.buttonAction_Click);
      // 
      // panelProgress
      // 
      this.panelProgress.Controls.Add(this.buttonCancel);
      this.panelProgress.Controls.Add(this.progressBar);
      this.panelProgress.Location = new System.Drawing.Point(0, 53);
      this.panelProgress.Name = "panelProgress";
      this.panelProgress.Size = new System.Drawing.Size(388, 28);
      this.panelProgress.TabIndex = 10;
      // 
      // buttonCancel
      // 
      this.buttonCancel.Location = new System.Drawing.Point(317, 0);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(62, 27);
      this.buttonCancel.TabIndex = 10;
      this.buttonCancel.Text = "取消";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // progressBar
      // 
      this.progressBar.Location = new System.Drawing.Point(14, 7);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(296, 12);
      this.progressBar.TabIndex = 9;
      // 
      // autoUpdate
      // 
      this.autoUpdate.Active = true;
      this.autoUpdate.AppPath = "";
      this.autoUpdate.ForceToTerminate = true;
      this.autoUpdate.Interval = 0;
      this.autoUpdate.KeyID = ((uint)(0u));
      this.autoUpdate.KeyIDEx1 = ((uint)(0u));
      this.autoUpdate.ProgramID = 2;
      this.autoUpdate.SilentMode = true;
      updater1.AutoCheckForUpdate = Upd.Comp.TAutoCheckForUpdate.Disable;
      updater1.CaptionPrefix = "NLog";
      updater1.Confirmation = Upd.Comp.TConfirmation.Always;
      updater1.Execution = Upd.Comp.TExecution.SystemRun;
      updater1.ExecutionCommandLine = "%path%%name%";
      updater1.ExecutionParameter = "";
      updater1.Notification = Upd.Comp.TNotification.Silent;
      updater1.RetryInterval = 1;
      updater1.Style = Upd.Comp.TStyle.FundamentalWin;
      this.autoUpdate.Updater = updater1;
      this.autoUpdate.UpdaterSetting = Upd.Comp.TUpdaterSetting.LocalFile;
      this.autoUpdate.UpdaterStartup = Upd.Comp.TUpdaterStartup.CheckNothing;
      this.autoUpdate.UpdateType = Upd.Comp.TUpdateType.Bugfix;
      this.autoUpdate.UserID = 0;
      this.autoUpdate.OnDownloadAbort += new System.EventHandler(this.autoUpdate_OnDownloadAbort);
      this.autoUpdate.OnDownloadFail += new Upd.Comp.ErrorEventHandler(this.autoUpdate_OnDownloadFail);
      this.autoUpdate.OnDownloadProgress += new Upd.Comp.DownloadProgressEventHandler(this.autoUpdate_OnDownloadProgress);
      this.autoUpdate.OnDownloadSuccess += new System.EventHandler(this.autoUpdate_OnDownloadSuccess);
      this.autoUpdate.OnError += new Upd.Comp.ErrorEventHandler(this.autoUpdate_OnError);
      this.autoUpdate.OnInitialize += new Upd.Comp.UpdaterEventHandler(this.autoUpdate_OnInitialize);
      this.autoUpdate.OnReadyDownload += new Upd.Comp.UpdaterEventHandler(this.autoUpdate_OnReadyDownload);
      this.autoUpdate.OnReadyInstall += new Upd.Comp.UpdaterEventHandler(this.autoUpdate_OnReadyInstall);
      this.autoUpdate.OnTerminate += new System.EventHandler(this.autoUpdate_OnTerminate);
      this.autoUpdate.OnUpToDate += new Upd.Comp.UpdaterEventHandler(this.autoUpdate_OnUpToDate);
      // 
      // labelLicenseStatus
      // 
      this.labelLicenseStatus.AutoSize = true;
      this.labelLicenseStatus.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelLicenseStatus.Location = new System.Drawing.Point(14, 149);
      this.labelLicenseStatus.Name = "labelLicenseStatus";
      this.labelLicenseStatus.Size = new System.Drawing.Size(49, 15);
      this.labelLicenseStatus.TabIndex = 11;
      this.labelLicenseStatus.Text = "授權狀態:";
      // 
      // FormUpdate
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(388, 174);
      this.Controls.Add(this.labelLicenseStatus);
      this.Controls.Add(this.panelProgress);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.labelStatus);
      this.Controls.Add(this.linkLabel1);
      this.Controls.Add(this.labelTopic);
      this.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "FormUpdate";
      this.Text = "SolraLia.net 授權與更新程式";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormUpdate_FormClosing);
      this.Shown += new System.EventHandler(this.FormUpdate_Shown);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.panelProgress.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.autoUpdate)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
