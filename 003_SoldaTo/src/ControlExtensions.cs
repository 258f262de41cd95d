using System;
using System.Windows.Forms;

namespace SoldaTo
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the action on the control's thread: through Invoke when called from another one.
        /// </summary>
        public static void InvokeIfRequired(this Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
    }
}
