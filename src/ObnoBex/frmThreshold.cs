using System.Windows.Forms;

namespace ObnoBex
{
    /// <summary>
    /// Only the type is used, by Global.ThresholdForm.
    /// </summary>
    public class frmThreshold : Form
    {
    }
}
