// Stand-in for the DevExpress WinForms suite, which can't be had here: XtraForm is the suite's
// skinnable form; here it is a plain Windows Forms form, which is all the editor asks of it.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }
}
