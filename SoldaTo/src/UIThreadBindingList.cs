using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SoldaTo
{
    /// <summary>
    /// A binding list whose change events reach the bound control on its own thread: the devices
    /// change from the dongle's threads, and Mono's controls must not be redrawn from those.
    /// </summary>
    public class UIThreadBindingList<T> : BindingList<T>
    {
        private readonly Control Owner;

        public UIThreadBindingList(Control owner, IList<T> list) : base(list)
        {
            Owner = owner;
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (Owner.InvokeRequired)
                Owner.BeginInvoke((MethodInvoker)(() => base.OnListChanged(e)));
            else
                base.OnListChanged(e);
        }
    }
}
