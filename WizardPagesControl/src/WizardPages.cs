/*
 * A TabControl whose pages only code can switch. Outside the designer, OnSelecting cancels every
 * selection change while blockTabChange is true. MoveToPage clears that flag only around its own
 * SelectedIndex assignment.
 */
namespace WizardPagesControl
{
    using System.Windows.Forms;

    public class WizardPages : TabControl
    {
        private bool blockTabChange = true;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x1328 && !this.DesignMode)
            {
                m.Result = (System.IntPtr)1;
                return;
            }

            base.WndProc(ref m);
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            if (!this.DesignMode)
            {
                e.Cancel = blockTabChange;
            }

            base.OnSelecting(e);
        }

        public void MoveToPage(int index)
        {
            blockTabChange = false;
            SelectedIndex = index;
            blockTabChange = true;
        }
    }
}
