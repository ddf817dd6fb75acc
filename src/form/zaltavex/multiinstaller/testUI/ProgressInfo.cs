/*
 * Supplies the texts for the progress, completion and error screens that fit the action the bundle
 * is about to run. Setting PlannedAction picks a set of six templates for the LaunchAction, taken
 * from resources or written as literals. Each getter then runs String.Format on its template with
 * the owning InstallerInfo's BundleName, so "{0}" becomes the bundle name at read time. Setters
 * store the raw template and notify only when it changes. PlanedActionProgress maps the same
 * stored action to a short status line.
 */
using System;

using WixWPF;

using Properties = quanovel.Properties;

namespace form.zaltavex.multiinstaller.testUI
{
    public class ProgressInfo : BaseBAObject
    {
        /// <summary>
        /// Owner whose BundleName every getter reads, so it must be set before any text is read.
        /// </summary>
        InstallerInfo _installerInfo;

        public ProgressInfo(InstallerInfo info)
        {
            _installerInfo = info;
        }

        Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction _plannedAction;

        /// <summary>
        /// Write-only property: the switch sets the six texts through their setters.
        /// PlanedActionProgress reads the stored field but is not notified here.
        /// </summary>
        public Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction PlannedAction
        {
            set { _plannedAction = value;

                switch (_plannedAction)
                {
                    // Layout reuses the install title and info resources but has literal texts for
                    // completion and error.
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Layout:
                        Title = Properties.Resources.ProgressTitle;
                        Info = Properties.Resources.ProgressInfo;
                        CompleteTitle = "Layout completed";
                        CompleteSubtitle = "Click finish to exit";
                        ErrorTitle = "Layout failed";
                        ErrorSubtitle = "Layout failed, please try again or contact system administrator";
                        break;
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall:
                        Title = Properties.Resources.UninstallProgressTitle;
                        Info = Properties.Resources.UninstallProgressInfo;
                        CompleteTitle = Properties.Resources.UninstallCompleteTitle;
                        CompleteSubtitle = Properties.Resources.UninstallCompleteSubtitle;
                        ErrorTitle = Properties.Resources.UninstallErrorTitle;
                        ErrorSubtitle = Properties.Resources.UninstallErrorSubtitle;
                        break;
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Cache:
                        Title = "Cache";
                        Info = "Caching";
                        CompleteTitle = "Cache completed";
                        CompleteSubtitle = "Click finish to exit";
                        ErrorTitle = "Cache failed";
                        ErrorSubtitle = "Cache failed, please try again or contact system administrator";
                        break;
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Install:
                        Title = Properties.Resources.ProgressTitle;
                        Info = Properties.Resources.ProgressInfo;
                        CompleteTitle = Properties.Resources.CompleteTitle;
                        CompleteSubtitle = Properties.Resources.CompleteSubtitle;
                        ErrorTitle = Properties.Resources.InstallErrorTitle;
                        ErrorSubtitle = Properties.Resources.InstallErrorSubtitle;
                        break;
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Modify:
                        // Example: with BundleName "Foo", Title reads back as "Modify Foo Status".
                        Title = "Modify {0} Status";
                        Info = "Modifying {0}";
                        CompleteTitle = "Modify completed";
                        CompleteSubtitle = "Click finish to exit";
                        ErrorTitle = "Modify failed";
                        ErrorSubtitle = "Modify failed, please try again or contact system administrator";
                        break;
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Repair:
                        Title = Properties.Resources.RepairProgressTitle;
                        Info = Properties.Resources.RepairProgressInfo;
                        CompleteTitle = Properties.Resources.RepairCompleteTitle;
                        CompleteSubtitle = Properties.Resources.ActionCompleteSubtitle;
                        ErrorTitle = Properties.Resources.RepairErrorTitle;
                        ErrorSubtitle = Properties.Resources.RepairErrorSubtitle;
                        break;
                    // Any other LaunchAction value gets generic "Action" texts.
                    default:
                        Title = "Action on {0} Status";
                        Info = "Action on {0}";
                        CompleteTitle = "Action completed";
                        CompleteSubtitle = "Click finish to exit";
                        ErrorTitle = "Action failed";
                        ErrorSubtitle = "Action failed, please try again or contact system administrator";
                        break;
                }
            }
        }

        private string _title = "";

        public string Title
        {
            // A template without "{0}" comes back unchanged. A stray brace makes String.Format
            // throw a FormatException.
            get { return String.Format(_title, _installerInfo.BundleName); }
            set
            {
                // The comparison is on the raw template, so a change in BundleName alone raises
                // nothing here.
                if (_title != value)
                {
                    _title = value;
                    OnPropertiesChanged("Title");
                }
            }
        }

        private string _info = "";

        public string Info
        {
            get { return String.Format(_info, _installerInfo.BundleName); }
            set
            {
                if (_info != value)
                {
                    _info = value;
                    OnPropertiesChanged("Info");
                }
            }
        }

        private string _completeTitle = "";

        public string CompleteTitle
        {
            get { return String.Format(_completeTitle, _installerInfo.BundleName); }
            set
            {
                if (_completeTitle != value)
                {
                    _completeTitle = value;
                    OnPropertiesChanged("CompleteTitle");
                }
            }
        }

        private string _completeSubtitle = "";

        public string CompleteSubtitle
        {
            get { return String.Format(_completeSubtitle, _installerInfo.BundleName); }
            set
            {
                if (_completeSubtitle != value)
                {
                    _completeSubtitle = value;
                    OnPropertiesChanged("CompleteSubtitle");
                }
            }
        }

        private string _errorTitle = "";

        public string ErrorTitle
        {
            get { return String.Format(_errorTitle, _installerInfo.BundleName); }
            set
            {
                if (_errorTitle != value)
                {
                    _errorTitle = value;
                    OnPropertiesChanged("ErrorTitle");
                }
            }
        }

        private string _errorSubtitle = "";

        public string ErrorSubtitle
        {
            get { return String.Format(_errorSubtitle, _installerInfo.BundleName); }
            set
            {
                if (_errorSubtitle != value)
                {
                    _errorSubtitle = value;
                    OnPropertiesChanged("ErrorSubtitle");
                }
            }
        }

        /// <summary>
        /// Starts from the resource template and is formatted with BundleName the same way as the
        /// others.
        /// </summary>
        private string _state= Properties.Resources.ProgressState;

        public string State
        {
            get { return String.Format(_state, _installerInfo.BundleName); }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    OnPropertiesChanged("State");
                }
            }
        }

        public string PlanedActionProgress
        {
            get {
                // Computed on each get from whatever value the stored action holds, including
                // before PlannedAction has ever been set.
                switch(_plannedAction)
                {
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Layout:
                        return "Layouting...";
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall:
                        return Properties.Resources.ProgressStateUninstalling;
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Cache:
                        return "Caching...";
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Install:
                        return Properties.Resources.ProgressStateInstalling;
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Modify:
                        return "Modifying...";
                    case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Repair:
                        return Properties.Resources.ProgressStateRepairing;
                    default:
                        return Properties.Resources.ProgressState;
                }
            }
        }
    }
}
