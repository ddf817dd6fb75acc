/*
 * Supplies the UAC shield icon and decides whether the window should show it. getShieldIcon asks
 * the shell for the small stock shield icon through P/Invoke, copies it into a WPF BitmapSource,
 * then releases the native handle. IsShieldDisplayRequired combines an OS major-version check with
 * a role check on the current Windows identity. The shield is wanted only on systems at version 6
 * or above when the process does not count as a member of the Administrator role.
 */
using System;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows;

namespace form.zaltavex.multiinstaller.testUI
{
    static class AdmninShieldHelper
    {

        [DllImport("Shell32.dll", SetLastError = false)]
        static extern int SHGetStockIconInfo(SHSTOCKICONID siid, SHGSI uFlags, ref SHSTOCKICONINFO psii);

        [DllImport("User32.dll", SetLastError = false)]
        static extern bool DestroyIcon(IntPtr hIcon);

        public static BitmapSource getShieldIcon()
        {
            SHSTOCKICONINFO info = new SHSTOCKICONINFO();
            // cbSize must hold the marshalled size of the struct before the call, because the
            // shell reads it to know which layout it was given.
            info.cbSize = (UInt32)Marshal.SizeOf(info);
            // SHGSI_ICON asks the shell to fill hIcon, and SHGSI_SMALLICON picks the small icon
            // size.
            SHGetStockIconInfo(SHSTOCKICONID.SIID_SHIELD, SHGSI.SHGSI_ICON | SHGSI.SHGSI_SMALLICON, ref info);
            // The bitmap copies the icon, so the shell's handle is released here.
            BitmapSource icon = Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DestroyIcon(info.hIcon);
            return icon;
        }

        public static Boolean IsShieldDisplayRequired
        {
            get
            {
                return
                OperatingSystemSupportsUAC &&
                UserIsRunningAsAdmin == false;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct SHSTOCKICONINFO
        {
            public UInt32 cbSize;
            public IntPtr hIcon;
            public Int32 iSysIconIndex;
            public Int32 iIcon;
            /// <summary>
            /// Inline buffer of 260 characters that matches the fixed path field of the native
            /// struct, so the marshalled size stays correct.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPath;
        }

        enum SHSTOCKICONID : uint
        {
            SIID_SHIELD = 77
        }

        [Flags]
        enum SHGSI : uint
        {
            SHGSI_ICON = 0x000000100,
            SHGSI_SMALLICON = 0x000000001
        }

        static Boolean OperatingSystemSupportsUAC
        {
            get
            {
                // Major version 6 or higher covers Vista and every later release.
                return Environment.OSVersion.Version.Major >=6; // VISTA / WIN7
            }
        }

        static Boolean UserIsRunningAsAdmin
        {
            get 
            {
                WindowsPrincipal currentPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                // The check runs against the current process token, so an administrator account
                // whose token is filtered by UAC can come out false here.
                return currentPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }



    }
}
