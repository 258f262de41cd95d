/*
 * Extension methods that raise a generic event or a property-changed event only when a subscriber
 * is attached. Each reads the delegate once into a local with Volatile.Read, so the null check and
 * the call use the same invocation list.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace Bled112Transport
{
    public static class MyExtensions
    {
        public static void SafeInvoke<T>(this EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            EventHandler<T> handlerCopy = Volatile.Read(ref handler);

            if (handlerCopy != null)
            {
                handlerCopy(sender, e);
            }
        }


        public static void SafeInvoke(this PropertyChangedEventHandler handler, object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handlerCopy = Volatile.Read(ref handler);

            if (handlerCopy != null)
            {
                handlerCopy(sender, e);
            }
        }
    }
}
