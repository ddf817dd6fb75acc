// Stand-in of the WixWPF library, written from what this project calls.
using System;

namespace WixWPF
{
    /// <summary>
    /// Names the window class that WPFBootstrapper creates when Burn starts the UI.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class StartupWindowAttribute : Attribute
    {
        public StartupWindowAttribute(Type windowType)
        {
            this.WindowType = windowType;
        }

        public Type WindowType { get; private set; }
    }
}
