// Stand-in for the DevComponents DotNetBar control library: the check box and the list view,
// built on the Windows Forms ones.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxX : CheckBox
    {
        private readonly ElementStyle _backgroundStyle = new ElementStyle();
        public ElementStyle BackgroundStyle { get { return _backgroundStyle; } }
        public object CheckValue { get; set; }
        public eDotNetBarStyle Style { get; set; }
    }

    public class ListViewEx : ListView
    {
        private readonly ElementStyle _border = new ElementStyle();
        public ElementStyle Border { get { return _border; } }
    }
}
