/*
 * Shows one customer DataRow in read-only text boxes and lets the user open a Search window for
 * the displayed DL number. The constructor builds each box's text from named columns once; DLNum
 * then reads back the DL box, and the Search button passes that value on.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ObnoBex
{
    public partial class frmCustomerDetailedView : Form
    {
        public frmCustomerDetailedView(DataRow dr)
        {
            InitializeComponent();

            // Each line joins a code and its description with " - ", so a row with both columns
            // empty still shows the separator.
            this.txtStateCode.Text = (null == dr["StateCode"] ? string.Empty : dr["StateCode"].ToString()) + " - " + (null == dr["State_Description"] ? string.Empty : dr["State_Description"].ToString());
            this.txtCoCode.Text = (null == dr["CoCode"] ? string.Empty : dr["CoCode"].ToString()) + " - " + (null == dr["County_Description"] ? string.Empty : dr["County_Description"].ToString());
            this.txtOffCode.Text = (null == dr["OfficeID"] ? string.Empty : dr["OfficeID"].ToString()) + " - " + (null == dr["Office_Description"] ? string.Empty : dr["Office_Description"].ToString());
            // The zip line adds a hyphen before the extension, giving text like 12345-6789 -
            // description.
            this.txtZipCode.Text = (null == dr["Zip"] ? string.Empty : dr["Zip"].ToString()) + "-" + (null == dr["ZipExt"] ? string.Empty : dr["ZipExt"].ToString()) + " - " + (null == dr["ZipCode_Description"] ? string.Empty : dr["ZipCode_Description"].ToString());

            if (null != dr["DOB"])
            {
                // An eight-character value is split into 2, 2 and 4 characters, so 01152020
                // becomes 01/15/2020; any other length is shown unchanged.
                if (dr["DOB"].ToString().Length == 8)
                    this.txtDOB.Text = dr["DOB"].ToString().Substring(0, 2) + "/" + dr["DOB"].ToString().Substring(2, 2) + "/" + dr["DOB"].ToString().Substring(4, 4);
                else
                    this.txtDOB.Text = dr["DOB"].ToString();
            }
            else
                this.txtDOB.Text = string.Empty;

            if (null != dr["ExpDOB"])
            {
                if (dr["ExpDOB"].ToString().Length == 8)
                    this.txtDOBExp.Text = dr["ExpDOB"].ToString().Substring(0, 2) + "/" + dr["ExpDOB"].ToString().Substring(2, 2) + "/" + dr["ExpDOB"].ToString().Substring(4, 4);
                else
                    this.txtDOBExp.Text = dr["ExpDOB"].ToString();
            }
            else
                this.txtDOBExp.Text = string.Empty;

            this.txtDLNum.Text = null == dr["DLNum"] ? string.Empty : dr["DLNum"].ToString();
            this.txtRestr.Text = null == dr["Restriction"] ? string.Empty : dr["Restriction"].ToString();
            this.txtEndr.Text = null == dr["Country"] ? string.Empty : dr["Country"].ToString();
        }

        /// <summary>
        /// Returns the DL box text set by the constructor; the box is ReadOnly, so the user cannot
        /// edit it.
        /// </summary>
        public string DLNum
        {
            get { return this.txtDLNum.Text; }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens Search without blocking this form; any exception from creating or showing
                // it is reported in a message box instead of propagating.
                new Search { MyDLnum = DLNum }.Show();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
