/*
 * Runs a modal Windows Forms dialog for picking, clearing or keeping a customer tag, using a SQL
 * Server Compact database file that sits next to the executable. On load, every row of
 * tblNewBadAgeCustomer is read into a scrollable result set and copied into a TagRec array, which
 * is bound to a hidden grid; the caller's current tag is then looked up to fill the text boxes.
 * Picking a grid row sets tagPicked. OK or Clear then calls retrieveTagInfo for the tag's message
 * and expiration and, when customer updates are on, writes to the matching ALL_CUST row. All
 * handlers share one lazily opened connection, which only the Closed handler releases.
 */
namespace ObnoBex
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlServerCe;
	using System.Diagnostics;

	public class TagDialog : Form
	{

		/// <summary>
		/// Holds the data source and password prefix; each connection appends PinHandler.GetBpVal()
		/// to it, so it must be set in Load before any later handler reopens the connection.
		/// </summary>
		private string ConnectionString;
		/// <summary>
		/// AFPID value matched against ALL_CUST in both update paths; a null value is sent as an
		/// empty string.
		/// </summary>
		private string dlSearch;
		/// <summary>
		/// Shared connection opened in Load, reopened on demand by retrieveTagInfo and the button
		/// handlers, and closed only in TagDialog_Closed.
		/// </summary>
		private SqlCeConnection myConnection;
		private SqlCeCommand myCommand;
		private SqlCeResultSet myResultSet;
		private SqlCeCommand myCursorCmd;

		private string tagCode;
		private string tagMessage;
		private DateTime expDate;
		/// <summary>
		/// Result set from retrieveTagInfo, replaced on each call and disposed in TagDialog_Closed.
		/// </summary>
		private SqlCeResultSet TagsResultSet;
		/// <summary>
		/// Scrollable view of all tag rows; bindingSource1 reads through it, so it must stay open
		/// while the dialog is shown.
		/// </summary>
		private SqlCeResultSet lookupResultSet;
		/// <summary>
		/// One TagRec per bindingSource1 row, in the same order, so a grid row index is also a
		/// bindingSource1 position.
		/// </summary>
		TagDialog.TagRec[] tagSelects;
		/// <summary>
		/// Cursor into bindingSource1 shared by PopulateTagSelects and MoveToRecord; only the
		/// record from the latest move is valid.
		/// </summary>
		RowView myRow;
		SqlCeUpdatableRecord myUpdatableRecord;

		bool bHideTags;
		bool bCustTagUpdate;
		bool bForceTag;

		/// <summary>
		/// Filled by retrieveTagInfo from the tag table's second column and read by the caller
		/// after the dialog closes.
		/// </summary>
		public string strTagMessage
		{
			get
			{
				return tagMessage;
			}
			set
			{
				tagMessage = value;
			}
		}
		/// <summary>
		/// Stays default(DateTime), which is DateTime.MinValue, until retrieveTagInfo finds the
		/// tag, so an unknown tag fails the later check against DateTime.Now.
		/// </summary>
		public DateTime dtTagExpiration
		{
			get
			{
				return expDate;
			}
			set
			{
				expDate = value;
			}
		}
		/// <summary>
		/// bUpdateCustStatusRec decides whether OK and Clear write to ALL_CUST; bForceTag makes
		/// Clear refuse to remove the tag.
		/// </summary>
		public TagDialog(string searchDL, string currentTag, string currentNote, 
			bool bHideTagList, bool bUpdateCustStatusRec, bool bForceTag)
		{
			tagCode = "";
			tagMessage = "";
			// Created before InitializeComponent and Load because tbLookup_TextChanged writes into
			// it whenever the note box text changes.
			tagPicked = new AlertTag();
			InitializeComponent();
			this.ControlBox = false;
			bHideTags = bHideTagList;
			bCustTagUpdate = bUpdateCustStatusRec;
			this.bForceTag = bForceTag;
			
			dlSearch = searchDL;
			// update the tagPicked
			if (currentTag != "")
			{
				tagPicked.strTagCode = currentTag;
				tagPicked.strTagNote = currentNote;
				pbClearTag.Enabled = true;
			}
			else
			{
				tagPicked.strTagCode = "";
				tagPicked.strTagNote = "";
				pbClearTag.Enabled = false;
			}
		}
		/// <summary>
		/// Skips base.OnPaint, so the form raises no Paint event from here.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
		}
		/// <summary>
		/// Opens the database, binds the tag rows and prefills the boxes; any failure is shown in a
		/// message box and the dialog stays open.
		/// </summary>
		private void TagDialog_Load(object sender, EventArgs e)
		{
			try
			{
				System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(Application.StartupPath);
				string fullPath = dir.FullName + "\\dlLookup.cdf";
				ConnectionString = "DataSource=" + fullPath + ";Password=";
				myConnection = new SqlCeConnection(ConnectionString + PinHandler.GetBpVal());
				myConnection.Open();
				myCursorCmd = myConnection.CreateCommand();
				myCursorCmd.CommandType = CommandType.Text;
				myCursorCmd.CommandText = "SELECT foretag, foreafChange,expirationdate FROM tblNewBadAgeCustomer ";
				// Scrollable so that the binding source can move both ways over the rows through
				// ResultSetView.
				lookupResultSet = myCursorCmd.ExecuteResultSet(ResultSetOptions.Scrollable);
				bindingSource1.DataSource = lookupResultSet.ResultSetView;
				PopulateTagSelects();
				bindingSource1.MoveFirst();
				// Scans the rows in order until one's column 0 equals the caller's tag, then shows
				// its column 1 in tbNumber and the caller's note in tbLookup; if nothing matches,
				// the boxes stay empty.
				if (tagPicked.strTagCode.Length > 0)
				{
					if (lookupResultSet.HasRows)
					{
						int lookups = ((IListSource)lookupResultSet).GetList().Count;
						for (int i = 0; i < lookups; i++)
						{
							lookupResultSet.Read();
							if (lookupResultSet.GetString(0) == tagPicked.strTagCode)
							{
								tagCode = lookupResultSet.GetString(0);
								tbNumber.Text = lookupResultSet.GetString(1);
								this.tbLookup.Text = tagPicked.strTagNote;
								break;
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (myCursorCmd != null) myCursorCmd.Dispose();
			}
		}
		/// <summary>
		/// Handles both the OK menu item and the OK button, through pbOk_Click. The finally block
		/// always sets OK and closes, even after an error, an expired tag or an empty selection.
		/// </summary>
		private void pbUpdateTag_Click(object sender, EventArgs e)
		{
			try
			{
				if (tagPicked.strTagCode.Length > 0)
				{
					retrieveTagInfo(tagPicked.strTagCode);
					if (bCustTagUpdate)
					{
						// Example: a tag that retrieveTagInfo did not find leaves the expiration
						// at MinValue, which is never later than Now, so the warning is shown and
						// nothing is written.
						if (this.dtTagExpiration > DateTime.Now)
						{
							if (myConnection == null)
							{
								myConnection = new SqlCeConnection(ConnectionString + PinHandler.GetBpVal());
							}

							if (myConnection.State != ConnectionState.Open)
							{
								myConnection.Open();
							}
							myCommand = myConnection.CreateCommand();
							myCommand.CommandType = CommandType.Text;
							myCommand.CommandText = "SELECT * FROM ALL_CUST WHERE AFPID = @afpid";
							myCommand.Parameters.AddWithValue("@afpid", dlSearch ?? "");

							myResultSet = 
								myCommand.ExecuteResultSet(
								ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
							if (myResultSet.HasRows)
							{
								// When several rows share the AFPID, only the last one in the
								// result set is changed.
								myResultSet.ReadLast();
								// Writes the tag code, message, note, timestamps, expiration and
								// frmMain.scannerNr into fixed column positions, so these indexes
								// depend on the ALL_CUST column order.
								myResultSet.SetString(19, tagPicked.strTagCode);
								myResultSet.SetString(20, this.strTagMessage);
								myResultSet.SetString(21, tagPicked.strTagNote);
								myResultSet.SetDateTime(22, DateTime.Now);
								myResultSet.SetDateTime(23, this.dtTagExpiration);
								myResultSet.SetString(24, frmMain.scannerNr);
								myResultSet.SetDateTime(25, DateTime.Now);
								myResultSet.SetDateTime(33, DateTime.Now);
								myResultSet.SetString(34, frmMain.scannerNr);
								
								myResultSet.Update();
								myResultSet.Close();
							}
						}
						else
						{
							MessageBox.Show("Can not put a customer on hold"+
								" if the hold date has already expired.", "Other Issue!",
								MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
								MessageBoxDefaultButton.Button1);
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (myCommand != null) myCommand.Dispose();

				DialogResult = DialogResult.OK;
				Close();
			}

		}

		/// <summary>
		/// Setting DialogResult ends a modal ShowDialog; tagPicked and the properties keep whatever
		/// was last picked.
		/// </summary>
		private void tbCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Unlike OK, this handler leaves the dialog open, so the user can pick a new tag after
		/// clearing.
		/// </summary>
		private void pbClearTag_Click(object sender, EventArgs e)
		{
			try
			{
				// When a tag is required, clearing is refused with a message and nothing is
				// changed.
				if (!bForceTag)
				{
					if (tagPicked.strTagCode.Length > 0)
					{
						// Called first so that the confirmation can show the tag's message text
						// instead of its code.
						retrieveTagInfo(tagPicked.strTagCode);
						// see if they really want to clear the tag
						DialogResult answer = MessageBox.Show(
							"Do you really want to remove tag: " + this.strTagMessage,
							"Customer Tag Info", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation,
							MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.OK)
						{
							this.tbNumber.Text = "";
							this.tbLookup.Text = "";
							tagPicked.strTagCode = "";
							tagPicked.strTagNote = "";
							this.strTagMessage = "";
							// Setting the expiration to now, not MinValue, gives the cleared
							// record a real date in column 23.
							this.dtTagExpiration = DateTime.Now;
							if (bCustTagUpdate)
							{
								if (myConnection == null)
								{
									myConnection = new SqlCeConnection(ConnectionString + PinHandler.GetBpVal());
								}

								if (myConnection.State != ConnectionState.Open)
								{
									myConnection.Open();
								}
								myCommand = myConnection.CreateCommand();
								myCommand.CommandType = CommandType.Text;
								myCommand.CommandText = "SELECT * FROM ALL_CUST WHERE AFPID = @afpid";
								myCommand.Parameters.AddWithValue("@afpid", dlSearch ?? "");
								myResultSet = 
									myCommand.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
								if (myResultSet.HasRows)
								{
									myResultSet.ReadLast();
									// Blanks the same tag columns that pbUpdateTag_Click fills,
									// and stamps the change time and scanner number.
									myResultSet.SetString(19, "");
									myResultSet.SetString(20, "");
									myResultSet.SetString(21, "");
									myResultSet.SetDateTime(22, DateTime.Now);
									myResultSet.SetDateTime(23, this.dtTagExpiration);
									myResultSet.SetString(24, frmMain.scannerNr);
									myResultSet.SetDateTime(25, DateTime.Now);
									myResultSet.SetDateTime(33, DateTime.Now);
									myResultSet.SetString(34, frmMain.scannerNr);
									myResultSet.Update();
									myResultSet.Close();
								}
							}
						}
					}
				}
				else
				{
					MessageBox.Show("Tag is required!", "Customer Tag Info.", MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation,	MessageBoxDefaultButton.Button1);
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (myCommand != null) myCommand.Dispose();

			}
		}

		/// <summary>
		/// Keeps the picked note in step with every edit, so the caller sees the final note without
		/// an explicit save.
		/// </summary>
		private void tbLookup_TextChanged(object sender, EventArgs e)
		{
			this.tagPicked.strTagNote = tbLookup.Text;
		}

		/// <summary>
		/// Releases everything in dependency order, result sets and commands before the connection
		/// they use. Each check allows for objects that were never created when Load failed early.
		/// </summary>
		private void TagDialog_Closed(object sender, EventArgs e)
		{
			// release the resources allocated

			if (myResultSet != null)
			{
				myResultSet.Close();
				myResultSet.Dispose();
			}

			if (lookupResultSet != null)
			{
				lookupResultSet.Close();
				lookupResultSet.Dispose();
			}

			if (TagsResultSet != null)
			{
				TagsResultSet.Close();
				TagsResultSet.Dispose();
			}

			if (myCursorCmd != null) myCursorCmd.Dispose();
			if (myCommand != null) myCommand.Dispose();

			if (myConnection != null)
			{
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close();
				}
				myConnection.Dispose();
			}
		}

		/// <summary>
		/// Looks up one tag by code and copies its code, message and expiration into the fields.
		/// Errors are shown and swallowed, and when no row matches, the previous values stay.
		/// </summary>
		private void retrieveTagInfo(string tagCode)
		{
			try
			{
				if (myConnection == null)
				{
					myConnection = new SqlCeConnection(ConnectionString + PinHandler.GetBpVal());
				}
				if (myConnection.State != ConnectionState.Open)
				{
					myConnection.Open();
				}
				myCursorCmd = myConnection.CreateCommand();
				myCursorCmd.CommandType = CommandType.Text;
				myCursorCmd.CommandText = "SELECT foretag, foreafChange,expirationdate FROM tblNewBadAgeCustomer " + 
					"WHERE foretag = @tagCode";
				myCursorCmd.Parameters.AddWithValue("@tagCode", tagCode ?? "");
				TagsResultSet = 
					myCursorCmd.ExecuteResultSet(ResultSetOptions.Scrollable);
				if (TagsResultSet.HasRows)
				{
					TagsResultSet.Read();
					// Compares against tagPicked.strTagCode rather than the parameter; both
					// callers pass that same value.
					if (TagsResultSet.GetString(0) == tagPicked.strTagCode)
					{
						this.tagCode = TagsResultSet.GetString(0);
						this.strTagMessage = TagsResultSet.GetString(1);
						this.dtTagExpiration = TagsResultSet.GetDateTime(2);
					}
				}
				TagsResultSet.Close();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (myCursorCmd != null) myCursorCmd.Dispose();
			}
		}

		/// <summary>
		/// Copies code and message from each bindingSource1 row into tagSelects, so the grid shows
		/// a plain array instead of the live result set.
		/// </summary>
		private void PopulateTagSelects()
		{
			// The array is sized from bindingSource1.Count, so it must run after the data source
			// is assigned in Load.
			int count = bindingSource1.Count;
			this.tagSelects = new TagDialog.TagRec[count];
			for (int i = 0; i < count; i++)
			{
				tagSelects[i] = new TagRec("", "");
			}
			
			// Binds the grid to the array while its entries are still blank; the loop below fills
			// them in place through the same references.
			SetupDataGrid();
			bindingSource1.MoveFirst();
			myRow = (RowView) bindingSource1.Current;
			myUpdatableRecord = myRow.UpdatableRecord;
			for (int i = 0; i < count; i++)
			{
				tagSelects[i].Code = myUpdatableRecord.GetString(0);
				tagSelects[i].Message= myUpdatableRecord.GetString(1);
				bindingSource1.MoveNext();
				myRow = (RowView) bindingSource1.Current;
				myUpdatableRecord = myRow.UpdatableRecord;
			}
		}

		/// <summary>
		/// Rebuilds the grid's only table style, binds tagSelects and leaves the grid hidden until
		/// tbNumber gets focus.
		/// </summary>
		private void SetupDataGrid()
		{
			// Clear the column styles and the table styles
			foreach(DataGridTableStyle ts in dataGrid1.TableStyles)
			{
				ts.GridColumnStyles.Clear();
			}
			dataGrid1.TableStyles.Clear();

			DataGridTableStyle tagTableStyle = GridTableStylesForGroup();
			this.dataGrid1.TableStyles.Add(tagTableStyle);	
			this.dataGrid1.DataSource= this.tagSelects;	
			if (dataGrid1.Controls[0] != null)
			{
				dataGrid1.Controls[0].Visible = true;
				dataGrid1.Controls[0].Enabled = false;
				dataGrid1.Controls[0].Height = 22;		//set the header to be at least 22 pixels high (about right for default font)
			}
			if (dataGrid1.Controls[1] != null)
			{
				dataGrid1.Controls[1].Visible = true;
				dataGrid1.Controls[1].Enabled = true;
				dataGrid1.Controls[1].Width = 22;		//set the scrollbar control to be at least 22 pixels wide
			}

			dataGrid1.CaptionVisible = false;
			dataGrid1.Hide();
		}


		/// <summary>
		/// The style's MappingName must equal the bound type's name, and for an array Type.Name
		/// includes the brackets, for example "TagRec[]".
		/// </summary>
		private DataGridTableStyle GridTableStylesForGroup()
		{
			DataGridTextBoxColumn TextCol;
			// Create a new DataGridTableStyle and set the MappingName
			// to the type name of the tag array bound to the grid
			DataGridTableStyle tagTableStyle = new DataGridTableStyle();
			tagTableStyle.MappingName = tagSelects.GetType().Name;

			TextCol = new DataGridTextBoxColumn();
			// Column mapping names must match TagRec property names; renaming Code or Message
			// leaves that column empty.
			TextCol.MappingName="Code";
			TextCol.HeaderText="Code";
			TextCol.Width = 20;
			tagTableStyle.GridColumnStyles.Add(TextCol);

			TextCol = new DataGridTextBoxColumn();
			TextCol.MappingName="Message";
			TextCol.HeaderText="Tag Message";
			TextCol.Width = 95;
			tagTableStyle.GridColumnStyles.Add(TextCol);

			return tagTableStyle;
		}


		private void dataGrid1_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Moves bindingSource1 to the clicked grid row, which is the same position because
		/// tagSelects mirrors its order. It then sets tbNumber from column 1 and the picked code
		/// from column 0, and leaves the note unchanged.
		/// </summary>
		private void MoveToRecord()
		{
			this.BindingContext[dataGrid1].Position = dataGrid1.CurrentRowIndex;		
			bindingSource1.Position = this.BindingContext[dataGrid1].Position;
			bindingSource1.Position = dataGrid1.CurrentRowIndex;
			myRow = (RowView) bindingSource1.Current;
			myUpdatableRecord = myRow.UpdatableRecord;
			tbNumber.Text = myUpdatableRecord.GetString(1);
			tagPicked.strTagCode = myUpdatableRecord.GetString(0);
		}

		private void tbSelect_Click()
		{
			//This test is performed since there is
			//no real way to determine if the cell is being clicked.
			//while the cell already has focus and the default indx = 0.
		
			if (!dataGrid1.Visible)
			{
				//Make sure the Grid is in the correct position
				dataGrid1.Show();
			}	
		}
		/// <summary>
		/// Runs the same handler as the OK menu item, so both paths save and close the same way.
		/// </summary>
		private void pbOk_Click(object sender, EventArgs e)
		{
			this.Invoke(new EventHandler(pbUpdateTag_Click));
		}
		/// <summary>
		/// Focusing the tag box is what reveals the hidden tag grid.
		/// </summary>
		private void tbNumber_GotFocus(object sender, EventArgs e)
		{
			tbSelect_Click();
		}

		private void TextBox1_GotFocus(object sender, EventArgs e)
		{

		}

		private void TextBox1_LostFocus(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Wired to the form's Click event and only moves focus back to the form.
		/// </summary>
		private void TagDialog_GotFocus(object sender, EventArgs e)
		{
			this.Focus();
		}

		private void pbformCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Only a hit on a cell or a row header selects a tag; every other area of the grid is
		/// ignored.
		/// </summary>
		private void dataGrid1_MouseDown(object sender, MouseEventArgs e)
		{
			DataGrid myGrid = (DataGrid) sender;
			DataGrid.HitTestInfo myHitTest = myGrid.HitTest(e.X, e.Y); 

			// Process a click on a cell.
			switch (myHitTest.Type) 
			{
				case DataGrid.HitTestType.Cell: 

					myGrid.CurrentRowIndex = myHitTest.Row;		//This sets the current row to be the cell that is clicked
					MoveToRecord();
					break;
				case DataGrid.HitTestType.None: 
					break;

				case DataGrid.HitTestType.RowHeader: 

					myGrid.CurrentRowIndex = myHitTest.Row;

					MoveToRecord();
					break;
				case DataGrid.HitTestType.ColumnHeader: 
					break;
				case DataGrid.HitTestType.ColumnResize: 
					break;
				case DataGrid.HitTestType.RowResize: 
					break;
				case DataGrid.HitTestType.Caption: 
					break;
				case DataGrid.HitTestType.ParentRows: 
					break;
			}

		}

		/// <summary>
		/// Disposes only designer components; the database objects are released in
		/// TagDialog_Closed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and connects the OK menu item to pbUpdateTag_Click, Cancel to
		/// tbCancel_Click, and the form's Closed, Load and Click events to their handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemOk = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
			this.tbLookup = new System.Windows.Forms.TextBox();
			this.pbClearTag = new System.Windows.Forms.Button();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.pbOk = new System.Windows.Forms.Button();
			this.tbNumber = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.pbformCancel = new System.Windows.Forms.Button();
			this.lblTag = new System.Windows.Forms.Label();
			this.lblNote = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemOk,
				this.menuItemCancel});
			// 
			// menuItemOk
			// 
			this.menuItemOk.Index = 0;
			this.menuItemOk.Text = "OK";
			this.menuItemOk.Click += new System.EventHandler(this.pbUpdateTag_Click);
			// 
			// menuItemCancel
			// 
			this.menuItemCancel.Index = 1;
			this.menuItemCancel.Text = "Cancel";
			this.menuItemCancel.Click += new System.EventHandler(this.tbCancel_Click);
			// 
			// tbLookup
			// 
			this.tbLookup.Location = new System.Drawing.Point(41, 228);
			this.tbLookup.Multiline = true;
			this.tbLookup.Name = "tbLookup";
			this.tbLookup.Size = new System.Drawing.Size(204, 50);
			this.tbLookup.TabIndex = 2;
			this.tbLookup.TextChanged += new System.EventHandler(this.tbLookup_TextChanged);
			this.tbLookup.GotFocus += new System.EventHandler(this.TextBox1_GotFocus);
			this.tbLookup.LostFocus += new System.EventHandler(this.TextBox1_LostFocus);
			// 
			// pbClearTag
			// 
			this.pbClearTag.Location = new System.Drawing.Point(236, 9);
			this.pbClearTag.Name = "pbClearTag";
			this.pbClearTag.Size = new System.Drawing.Size(69, 32);
			this.pbClearTag.TabIndex = 6;
			this.pbClearTag.Text = "Clear";
			this.pbClearTag.Click += new System.EventHandler(this.pbClearTag_Click);
			// 
			// dataGrid1
			// 
			this.dataGrid1.AllowNavigation = false;
			this.dataGrid1.AllowSorting = false;
			this.dataGrid1.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 9F, System.Drawing.FontStyle.Bold);
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(41, 43);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.Size = new System.Drawing.Size(176, 160);
			this.dataGrid1.TabIndex = 10;
			this.dataGrid1.Click += new System.EventHandler(this.dataGrid1_Click);
			this.dataGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseDown);
			// 
			// pbOk
			// 
			this.pbOk.Location = new System.Drawing.Point(166, 296);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(79, 25);
			this.pbOk.TabIndex = 5;
			this.pbOk.Text = "OK";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// tbNumber
			// 
			this.tbNumber.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 11F, System.Drawing.FontStyle.Bold);
			this.tbNumber.Location = new System.Drawing.Point(49, 12);
			this.tbNumber.Name = "tbNumber";
			this.tbNumber.Size = new System.Drawing.Size(162, 25);
			this.tbNumber.TabIndex = 1;
			this.tbNumber.GotFocus += new System.EventHandler(this.tbNumber_GotFocus);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(31, 335);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(214, 111);
			this.panel1.TabIndex = 13;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(3, 83);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(200, 20);
			this.label4.TabIndex = 4;
			this.label4.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(3, 55);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(200, 20);
			this.label3.TabIndex = 0;
			this.label3.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(194, 20);
			this.label1.TabIndex = 3;
			this.label1.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(3, 30);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(208, 20);
			this.label2.TabIndex = 1;
			this.label2.Text = "";
			// 
			// pbformCancel
			// 
			this.pbformCancel.Location = new System.Drawing.Point(31, 296);
			this.pbformCancel.Name = "pbformCancel";
			this.pbformCancel.Size = new System.Drawing.Size(73, 25);
			this.pbformCancel.TabIndex = 12;
			this.pbformCancel.Text = "Cancel";
			this.pbformCancel.Click += new System.EventHandler(this.pbformCancel_Click);
			// 
			// lblTag
			// 
			this.lblTag.AutoSize = true;
			this.lblTag.Location = new System.Drawing.Point(9, 19);
			this.lblTag.Name = "lblTag";
			this.lblTag.Size = new System.Drawing.Size(26, 13);
			this.lblTag.TabIndex = 15;
			this.lblTag.Text = "Tag";
			// 
			// lblNote
			// 
			this.lblNote.AutoSize = true;
			this.lblNote.Location = new System.Drawing.Point(5, 232);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(33, 13);
			this.lblNote.TabIndex = 16;
			this.lblNote.Text = "Note";
			// 
			// TagDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(325, 458);
			this.Controls.Add(this.lblNote);
			this.Controls.Add(this.lblTag);
			this.Controls.Add(this.pbformCancel);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tbNumber);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(this.pbClearTag);
			this.Controls.Add(this.tbLookup);
			this.Menu = this.mainMenu1;
			this.Name = "TagDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Customer Tag";
			this.Closed += new System.EventHandler(this.TagDialog_Closed);
			this.Load += new System.EventHandler(this.TagDialog_Load);
			this.Click += new System.EventHandler(this.TagDialog_GotFocus);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The caller reads the chosen code and note from here after the dialog ends; an empty code
		/// means no tag.
		/// </summary>
		public AlertTag tagPicked;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.BindingSource bindingSource1;
		private System.Windows.Forms.TextBox tbLookup;
		private System.Windows.Forms.Button pbClearTag;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.TextBox tbNumber;
		private System.Windows.Forms.MenuItem menuItemOk;
		private System.Windows.Forms.MenuItem menuItemCancel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button pbformCancel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lblTag;
		private System.Windows.Forms.Label lblNote;

		/// <summary>
		/// Carries the selected code and the note typed in tbLookup back to the caller.
		/// </summary>
		public class AlertTag
		{
			private string tagCode;
			private string tagNote;

			public string strTagCode
			{
				get
				{
					return tagCode;
				}
				set
				{
					tagCode = value;
				}
			}

			public string strTagNote
			{
				get
				{
					return tagNote;
				}
				set
				{
					tagNote = value;
				}
			}
		}
		
		/// <summary>
		/// Row type bound to the grid; its property names are the column mapping names used in
		/// GridTableStylesForGroup.
		/// </summary>
		public class TagRec
		{
			
			private string code;
			private string message;

			public string Code
			{
				get
				{
					return code;
				}
				set {code = value;}
			}
			public string Message
			{
				get
				{
					return message;
				}
				set {message = value;}
			}
			public TagRec(string code, string message)
			{
				Code = code;
				Message = message;
			}
		}
	}
}
