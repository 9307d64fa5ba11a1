/*
 * ListView that keeps a double-click from toggling an item's checkbox. OnMouseDown records whether
 * the press was part of a multi-click, and OnItemCheck then resets the new check state.
 */
using System.Windows.Forms;

namespace DeskConnect.controls
{
    public class MyListView : ListView
    {
        private bool lastDoubleClick = false;
        protected override void OnItemCheck(ItemCheckEventArgs e)
        {
            // Setting NewValue to CurrentValue before the base raises ItemCheck turns the toggle
            // into a no-op.
            if (lastDoubleClick)
            {
                // Die Checkbox wird abgebrochen wenn zuvor ein Doppel-Click war.
                e.NewValue = e.CurrentValue;
            }
            base.OnItemCheck(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Clicks is 2 on the second press of a double-click. The flag is rewritten on every
            // press, so the next single click checks normally again.
            this.lastDoubleClick = (e.Clicks > 1);
            base.OnMouseDown(e);
        }
    }
}
