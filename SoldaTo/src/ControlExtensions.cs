using System;
using System.Windows.Forms;

namespace SoldaTo
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the action on the control's thread: through Invoke when called from another one. A
        /// control that has no window yet is asked through the nearest parent that has one.
        /// </summary>
        public static void InvokeIfRequired(this Control control, Action action)
        {
            while (!control.IsHandleCreated && control.Parent != null)
                control = control.Parent;
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
    }
}
