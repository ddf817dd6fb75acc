/*
 * Maps a Wix bootstrapper launch action to the plain label shown to the user, with a generic word
 * for actions that have no label of their own.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace form.zaltavex.multiinstaller.testUI
{
    /// <summary>
    /// Display text for Wix engine launch actions.
    /// </summary>
    class NCWixLocalization
    {
        public static string ToString(LaunchAction action)
        {
            switch (action)
            {
                case LaunchAction.Layout:
                    return "Layout";
                case LaunchAction.Uninstall:
                    return "Uninstall";
                case LaunchAction.Cache:
                    return "Cache";
                case LaunchAction.Install:
                    return "Install";
                case LaunchAction.Modify:
                    return "Modify";
                case LaunchAction.Repair:
                    return "Repair";
                // Unknown, UpdateReplaceEmbedded and any unlisted value all share the generic
                // "Action" label, so callers always get a non-null string.
                case LaunchAction.Unknown:
                case LaunchAction.UpdateReplaceEmbedded:
                default:
                    return "Action";
            }
        }
    }
}
