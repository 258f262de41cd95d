/*
 * Checks that the wizard's tab control ignores direct SelectedIndex changes and switches pages
 * only through MoveToPage.
 */
using System.Windows.Forms;
using WizardPagesControl;
using Xunit;

namespace SoldaTo.Tests
{
    public class WizardPagesTests
    {
        [Fact]
        public void PageChangesOnlyThroughMoveToPage()
        {
            using (var form = new Form())
            {
                var wizard = new WizardPages();
                wizard.TabPages.Add(new TabPage("one"));
                wizard.TabPages.Add(new TabPage("two"));
                form.Controls.Add(wizard);
                // Reading Handle creates the native control, so selection changes behave as on a
                // shown form.
                Assert.NotEqual(System.IntPtr.Zero, wizard.Handle);
                var selecting = 0;
                wizard.Selecting += (sender, e) => selecting++;

                wizard.SelectedIndex = 1;
                Assert.Equal(0, wizard.SelectedIndex);

                wizard.MoveToPage(1);
                Assert.Equal(1, wizard.SelectedIndex);
                // The counter reads 2 after one refused assignment and one MoveToPage, and the
                // next direct assignment is refused too.
                Assert.Equal(2, selecting);
                wizard.SelectedIndex = 0;
                Assert.Equal(1, wizard.SelectedIndex);
            }
        }
    }
}
