/*
 * Event data carrying a single text message, set once at construction.
 */
using System;

namespace Bled112Transport
{
    public sealed class MessageEventArgs : EventArgs
    {
        public String Message { get; private set; }

        public MessageEventArgs(String message)
        {
            Message = message;
        }
    }
}
