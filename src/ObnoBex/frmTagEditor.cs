/*
 * Shows a dialog for editing the alert code and note stored for one tag reading, which is found by
 * key and scanner number through DBHandler. The constructor loads all alert codes and the tag's
 * current values, then preselects the code that matches. Save writes the chosen code only if it
 * has not expired. Clear deletes the reading after the user confirms. Both set DialogResult to OK,
 * and Cancel sets it to Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObnoBex
{
  // this edit form lets user edit Alert Code and Note fields of a tag reading...

  public class frmTagEditor : Form
  {
    #region fields

    private DBHandler dbHandler;
    private string key;
    private string scannerNr;

    private IContainer components;
    private Label CodeLbObj;
    private Button ClearBPObj;
    private Label NoteLbObj;
    private TextBox NoteTbObj;
    private Button SaveBPObj;
    private Button CancelBPObj;
    private Label InfoLine1LbObj;
    private Label InfoLine2LbObj;
    private Label InfoLine3LbObj;
    private GroupBox InfoGbObj;
    private ComboBox AlertCodesCbObj;
    private Label InfoLine4LbObj;

    #endregion    

    #region CTOR

    public frmTagEditor(string key, string scannerNr, DBHandler dbHandler)
    {
      // The controls are null until this runs, so it must come before the combo box or note box is
      // filled.
      InitializeComponent();

      // save stuff
      this.dbHandler = dbHandler;
      this.key = key;
      this.scannerNr = scannerNr;

      // retrieve list of alert codes & the badge data
      List<AlertCode> alertCodes = dbHandler.RetrieveTags();

      string alertCode = string.Empty, note = string.Empty;
      // Both strings start empty, so any value GetTag leaves untouched shows as blank.
      dbHandler.GetTag(this.key, ref alertCode, ref note);

      // A null list leaves the combo box empty, so Save then does nothing because there is no
      // selection.
      if (alertCodes != null)
      {
        int selectedIndex = -1;

        // The items stay whole AlertCode objects, which Save casts back to AlertCode; only their
        // Code text is displayed.
        this.AlertCodesCbObj.DisplayMember = "Code";

        // fill in existing ones...
        for (int i = 0; i < alertCodes.Count; i++)
        {
          // The comparison is ordinal and case-sensitive, and if codes repeat, the last match
          // wins.
          if (alertCodes[i].Code.Equals(alertCode))
          {
            selectedIndex = i;
          }

          AlertCodesCbObj.Items.Add(alertCodes[i]);
        }

        // select the correct alert code...
        if (selectedIndex >= 0)
        {
          AlertCodesCbObj.SelectedIndex = selectedIndex;
        }
      }

      // fill in note...
      this.NoteTbObj.Text = note;
    }

    #endregion

    #region event handlers

    private void OnCancelBPClicked(object sender, EventArgs e)
    {
      // On a dialog shown with ShowDialog, setting DialogResult closes it.
      DialogResult = DialogResult.Cancel;
    }

    private void OnSaveBPClicked(object sender, EventArgs e)
    {
      try
      {     // save data...
        // With no selection the click does nothing and shows no message.
        if (this.AlertCodesCbObj.SelectedItem != null)
        {
          AlertCode validation = (AlertCode)this.AlertCodesCbObj.SelectedItem;

          // A missing expiration counts as expired. The selected object itself gets the new note
          // before it is saved.
          if (validation.Expiration.HasValue && validation.Expiration > DateTime.Now)
          {
            validation.Note = this.NoteTbObj.Text;
            dbHandler.UpdateTag(key, scannerNr, validation);
            // This is reached only if UpdateTag does not throw, so a failure keeps the dialog open
            // and shows the error.
            DialogResult = DialogResult.OK;
          }
          else
          {
            MessageBox.Show("This validation is expired, please select another", "Editor", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Error: " + ex.Message);
      }
    }

    private void OnClearBPClicked(object sender, EventArgs e)
    {
      DialogResult dr = MessageBox.Show("Are you sure you want to clear this Tag reading?", "Question",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

      // Yes is the default button, so pressing Enter confirms the clear.
      if (dr == DialogResult.No)
        return;

      try
      {
        dbHandler.ClearTag(key, scannerNr);
        DialogResult = DialogResult.OK;
      }
      catch (Exception ex)
      {
        MessageBox.Show("Error: " + ex.Message);
      }
    }
    #endregion

    #region designer

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout is suspended while the controls are created and placed, and the form icon is loaded
    /// from the form's resources.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(frmTagEditor));
      this.CodeLbObj = new Label();
      this.AlertCodesCbObj = new ComboBox();
      this.ClearBPObj = new Button();
      this.NoteLbObj = new Label();
      this.NoteTbObj = new TextBox();
      this.SaveBPObj = new Button();
      this.CancelBPObj = new Button();
      this.InfoLine1LbObj = new Label();
      this.InfoLine2LbObj = new Label();
      this.InfoLine3LbObj = new Label();
      this.InfoGbObj = new GroupBox();
      this.InfoLine4LbObj = new Label();
      this.InfoGbObj.SuspendLayout();
      this.SuspendLayout();
      // 
      // CodeLbObj
      // 
      this.CodeLbObj.AutoSize = true;
      this.CodeLbObj.Location = new Point(5, 18);
      this.CodeLbObj.Name = "CodeLbObj";
      this.CodeLbObj.Size = new Size(26, 13);
      this.CodeLbObj.TabIndex = 0;
      this.CodeLbObj.Text = "Code";
      // 
      // AlertCodesCbObj
      // 
      this.AlertCodesCbObj.DropDownStyle = ComboBoxStyle.DropDownList;
      this.AlertCodesCbObj.FormattingEnabled = true;
      this.AlertCodesCbObj.Location = new Point(37, 15);
      this.AlertCodesCbObj.Name = "AlertCodesCbObj";
      this.AlertCodesCbObj.Size = new Size(147, 21);
      this.AlertCodesCbObj.TabIndex = 1;
      // 
      // ClearBPObj
      // 
      this.ClearBPObj.Location = new Point(200, 13);
      this.ClearBPObj.Name = "ClearBPObj";
      this.ClearBPObj.Size = new Size(74, 23);
      this.ClearBPObj.TabIndex = 2;
      this.ClearBPObj.Text = "Clear";
      this.ClearBPObj.UseVisualStyleBackColor = true;
      this.ClearBPObj.Click += new EventHandler(this.OnClearBPClicked);
      // 
      // NoteLbObj
      // 
      this.NoteLbObj.AutoSize = true;
      this.NoteLbObj.Location = new Point(5, 64);
      this.NoteLbObj.Name = "NoteLbObj";
      this.NoteLbObj.Size = new Size(36, 13);
      this.NoteLbObj.TabIndex = 3;
      this.NoteLbObj.Text = "Note";
      // 
      // NoteTbObj
      // 
      this.NoteTbObj.Location = new Point(37, 64);
      this.NoteTbObj.Multiline = true;
      this.NoteTbObj.Name = "NoteTbObj";
      this.NoteTbObj.Size = new Size(185, 60);
      this.NoteTbObj.TabIndex = 4;
      // 
      // SaveBPObj
      // 
      this.SaveBPObj.Location = new Point(147, 132);
      this.SaveBPObj.Name = "SaveBPObj";
      this.SaveBPObj.Size = new Size(75, 23);
      this.SaveBPObj.TabIndex = 5;
      this.SaveBPObj.Text = "Save";
      this.SaveBPObj.UseVisualStyleBackColor = true;
      this.SaveBPObj.Click += new EventHandler(this.OnSaveBPClicked);
      // 
      // CancelBPObj
      // 
      this.CancelBPObj.Location = new Point(37, 132);
      this.CancelBPObj.Name = "CancelBPObj";
      this.CancelBPObj.Size = new Size(75, 23);
      this.CancelBPObj.TabIndex = 6;
      this.CancelBPObj.Text = "Cancel";
      this.CancelBPObj.UseVisualStyleBackColor = true;
      this.CancelBPObj.Click += new EventHandler(this.OnCancelBPClicked);
      // 
      // InfoLine1LbObj
      // 
      this.InfoLine1LbObj.AutoSize = true;
      this.InfoLine1LbObj.Location = new Point(6, 16);
      this.InfoLine1LbObj.Name = "InfoLine1LbObj";
      this.InfoLine1LbObj.Size = new Size(169, 13);
      this.InfoLine1LbObj.TabIndex = 7;
      this.InfoLine1LbObj.Text = string.Empty;
      // 
      // InfoLine2LbObj
      // 
      this.InfoLine2LbObj.AutoSize = true;
      this.InfoLine2LbObj.Location = new Point(6, 33);
      this.InfoLine2LbObj.Name = "InfoLine2LbObj";
      this.InfoLine2LbObj.Size = new Size(182, 13);
      this.InfoLine2LbObj.TabIndex = 8;
      this.InfoLine2LbObj.Text = string.Empty;
      // 
      // InfoLine3LbObj
      // 
      this.InfoLine3LbObj.AutoSize = true;
      this.InfoLine3LbObj.Location = new Point(6, 51);
      this.InfoLine3LbObj.Name = "InfoLine3LbObj";
      this.InfoLine3LbObj.Size = new Size(174, 13);
      this.InfoLine3LbObj.TabIndex = 10;
      this.InfoLine3LbObj.Text = string.Empty;
      // 
      // InfoGbObj
      // 
      this.InfoGbObj.Controls.Add(this.InfoLine4LbObj);
      this.InfoGbObj.Controls.Add(this.InfoLine1LbObj);
      this.InfoGbObj.Controls.Add(this.InfoLine3LbObj);
      this.InfoGbObj.Controls.Add(this.InfoLine2LbObj);
      this.InfoGbObj.Location = new Point(37, 161);
      this.InfoGbObj.Name = "InfoGbObj";
      this.InfoGbObj.Size = new Size(211, 89);
      this.InfoGbObj.TabIndex = 11;
      this.InfoGbObj.TabStop = false;
      this.InfoGbObj.Text = string.Empty;
      // 
      // InfoLine4LbObj
      // 
      this.InfoLine4LbObj.AutoSize = true;
      this.InfoLine4LbObj.Location = new Point(6, 68);
      this.InfoLine4LbObj.Name = "InfoLine4LbObj";
      this.InfoLine4LbObj.Size = new Size(198, 13);
      this.InfoLine4LbObj.TabIndex = 11;
      this.InfoLine4LbObj.Text = string.Empty;
      // 
      // frmTagEditor
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(334, 292);
      this.Controls.Add(this.InfoGbObj);
      this.Controls.Add(this.CancelBPObj);
      this.Controls.Add(this.SaveBPObj);
      this.Controls.Add(this.NoteTbObj);
      this.Controls.Add(this.NoteLbObj);
      this.Controls.Add(this.ClearBPObj);
      this.Controls.Add(this.AlertCodesCbObj);
      this.Controls.Add(this.CodeLbObj);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Icon = (Icon)resources.GetObject("$this.Icon");
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmTagEditor";
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Tag Editor";
      this.InfoGbObj.ResumeLayout(false);
      this.InfoGbObj.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
