// Stand-in of the WixWPF library, written from what this project calls.
using System;

namespace WixWPF
{
    /// <summary>
    /// Wraps the arguments of one engine event on their way to the window's handler.
    /// </summary>
    public class WPFBootstrapperEventArgs<T> : EventArgs where T : EventArgs
    {
        public WPFBootstrapperEventArgs(T arguments)
        {
            this.Arguments = arguments;
        }

        public T Arguments { get; private set; }

        public bool Cancel { get; set; }
    }
}
