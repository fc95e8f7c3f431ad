/*
 * Shows, in a read-only grid, the CustomerDetail rows whose DLNum equals MyDLnum. Each query opens
 * its own connection, and double-clicking a row opens its details window.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace ObnoBex
{
    /// <summary>
    /// Lists the licence details stored for MyDLnum; opening a row shows it in
    /// frmCustomerDetailedView.
    /// </summary>
    public class Search : Form
    {
        private DataGridView grid = new DataGridView();

        /// <summary>
        /// Must be set before the form is shown, because OnLoad reads it.
        /// </summary>
        public string MyDLnum { get; set; }

        public Search()
        {
            Text = "Search";
            Width = 720;
            Height = 360;
            grid.Name = "grid";
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.CellDoubleClick += new DataGridViewCellEventHandler(grid_CellDoubleClick);
            Controls.Add(grid);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Text = "Search: " + MyDLnum;
            grid.DataSource = FindRows(MyDLnum);
        }

        /// <summary>
        /// Opens and disposes its own connection on each call; the value is passed as a parameter,
        /// and null becomes an empty string, which matches only rows with an empty DLNum.
        /// </summary>
        public static DataTable FindRows(string dlNum)
        {
            DataTable table = new DataTable();
            using (SqlCeConnection conn = new SqlCeConnection(frmMain.DBConnectString + PinHandler.GetBpVal()))
            using (SqlCeCommand cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = "SELECT * FROM CustomerDetail WHERE DLNum = @dlnum";
                cmd.Parameters.AddWithValue("@dlnum", dlNum ?? "");
                new SqlCeDataAdapter(cmd).Fill(table);
            }
            return table;
        }

        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header row, which has no data behind it.
            if (e.RowIndex >= 0)
            {
                // Since the grid is bound to a DataTable, each bound item is a DataRowView.
                new frmCustomerDetailedView(((DataRowView)grid.Rows[e.RowIndex].DataBoundItem).Row).Show();
            }
        }
    }
}
