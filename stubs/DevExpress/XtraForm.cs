// Stand-in for the DevExpress WinForms suite, which can't be had here: XtraForm is the suite's
// skinnable form; here it is a plain Windows Forms form, which is all the editor asks of it.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }
}

// The editor imports these two namespaces but uses no type of them; each holds one marker so that
// the namespace exists.
namespace DevExpress.XtraEditors.Controls
{
    internal class NamespaceMarker
    {
    }
}

namespace DevExpress.XtraEditors.Registrator
{
    internal class NamespaceMarker
    {
    }
}
