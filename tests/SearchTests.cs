/*
 * Checks the customer lookup windows against a fresh test database. Search must list only the
 * CustomerDetail rows whose DLNum matches. frmCustomerDetailedView formats one row into text boxes
 * and can open a Search for its own number. Each test recreates the database and inserts its own
 * rows first, so no data carries over between tests.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace ObnoBex.Tests
{
    public class SearchTests
    {
        static void InsertDetail(string dlNum, string dob, string country)
        {
            TestDb.Exec("INSERT INTO CustomerDetail (DLNum, StateCode, State_Description, Zip, ZipExt, DOB, ExpDOB, Gender, Country) " +
                "VALUES (@p0, 'FL', 'Florida', '33602', '1234', @p1, '20301231', 'M', @p2)", dlNum, dob, country);
        }

        [Fact]
        public void SearchListsTheRowsOfTheNumberOnly()
        {
            TestDb.Create();
            InsertDetail("D100", "01021990", "USA");
            InsertDetail("D100", "1990", "CAN");
            InsertDetail("D200", "03041985", "USA");
            using (Search search = new Search { MyDLnum = "D100" })
            {
                search.Show();
                DataGridView grid = Ui.Find<DataGridView>(search, "grid");
                // Both D100 rows are expected even though one DOB is only four characters, and
                // D200 is left out.
                Assert.Equal(2, grid.Rows.Count);
            }
            // A number with no rows gives an empty table, not null.
            Assert.Equal(0, Search.FindRows("D999").Rows.Count);
        }

        [Fact]
        public void DetailViewFormatsAnEightCharacterDateAndKeepsOthers()
        {
            TestDb.Create();
            InsertDetail("D100", "01021990", "USA");
            InsertDetail("D100", "1990", "CAN");
            DataTable rows = Search.FindRows("D100");
            using (frmCustomerDetailedView view = new frmCustomerDetailedView(rows.Rows[0]))
            {
                // An eight-character DOB is split 2/2/4, so "01021990" becomes "01/02/1990".
                Assert.Equal("01/02/1990", Ui.Find<TextBox>(view, "txtDOB").Text);
                // The same split is applied to the expiry as stored, so "20301231" becomes
                // "20/30/1231".
                Assert.Equal("20/30/1231", Ui.Find<TextBox>(view, "txtDOBExp").Text);
                Assert.Equal("FL - Florida", Ui.Find<TextBox>(view, "txtStateCode").Text);
                // Zip and extension are joined by "-", then " - " follows with nothing after it.
                Assert.Equal("33602-1234 - ", Ui.Find<TextBox>(view, "txtZipCode").Text);
                Assert.Equal("USA", Ui.Find<TextBox>(view, "txtEndr").Text);
            }
            using (frmCustomerDetailedView view = new frmCustomerDetailedView(rows.Rows[1]))
            {
                // A DOB of any other length is shown unchanged.
                Assert.Equal("1990", Ui.Find<TextBox>(view, "txtDOB").Text);
            }
        }

        [Fact]
        public void DetailViewSearchOpensSearchForItsDlBox()
        {
            TestDb.Create();
            InsertDetail("D100", "01021990", "USA");
            using (frmCustomerDetailedView view = new frmCustomerDetailedView(Search.FindRows("D100").Rows[0]))
            {
                view.Show();
                // The click handler is called directly by name with a null sender.
                Ui.Call(view, "btnSearch_Click", null, EventArgs.Empty);
                Search opened = null;
                // The last open Search form found is the one the handler just opened.
                foreach (Form form in Application.OpenForms)
                {
                    opened = form as Search ?? opened;
                }
                Assert.Equal("D100", opened.MyDLnum);
                // It is closed here because no using block owns it.
                opened.Close();
            }
        }
    }
}
