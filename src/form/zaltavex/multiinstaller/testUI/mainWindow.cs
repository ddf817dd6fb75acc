/*
 * Drives a WiX bootstrapper install wizard. It maps engine callbacks and button clicks onto one
 * forward-moving state value, and from that value onto the visible page. ShowWindow reads engine
 * variables and bundle metadata into InstallData, which is the window's DataContext. It then
 * either shows help or starts detection. Detection results feed the fragment lists; a plan request
 * leads to OnPlanComplete, which starts apply; apply progress and completion then run through the
 * progress and complete pages. Every engine callback checks the shared cancel flag set by the
 * close prompt. A negative status from any step latches the window into FAILED.
 */
namespace form.zaltavex.multiinstaller.testUI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using nc.ui;


    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : WixWPF.BaseBAWindow
    {
        /// <summary>
        /// Set only by PromptCancel; every engine callback reads it through CheckCanceled and
        /// answers Cancel while it is true.
        /// </summary>
        private bool _isCanceled = false;
        /// <summary>
        /// Set once any related bundle is detected. It suppresses the automatic launch after apply
        /// in SetState.
        /// </summary>
        private bool _detectRelatedBundle = false;
        /// <summary>
        /// Read from the numeric LaunchTargetAutostart variable in ShowWindow. A value of 1 or more
        /// enables launching the target as soon as an install is applied.
        /// </summary>
        private bool _launchAutostartAfterApplied = false;
        /// <summary>
        /// The requested action from the command line, adjusted in ShowWindow. For example, Install
        /// becomes Modify when the bundle is already installed.
        /// </summary>
        private LaunchAction Action;
        /// <summary>
        /// The action most recently passed to OnPlan, used for page messages, the launch check and
        /// the autostart rule. It stays Unknown until a plan is requested.
        /// </summary>
        private LaunchAction plannedAction;
        /// <summary>
        /// Current position in NCBAWixState; SetState only moves it forward, apart from OPTIONS and
        /// FILESINUSE.
        /// </summary>
        private NCBAWixState actualState;
        /// <summary>
        /// Holds the last negative status passed to SetState. Once negative it is never reset, so
        /// every later state becomes FAILED.
        /// </summary>
        private int _errorState;
        /// <summary>
        /// Keyed by package id and filled during detection. Duplicate ids overwrite, so the last
        /// reported state wins.
        /// </summary>
        private Dictionary<string, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState> _packageStates = new Dictionary<string, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState>();
        private NCWiXMetadata _metadata = new NCWiXMetadata();
        /// <summary>
        /// The member order is significant: SetState and OnClose compare these values with &lt; and
        /// &lt;=. FAILED is the highest value, so a failure is always accepted as a forward move.
        /// </summary>
        private enum NCBAWixState
        {
            OPTIONS = 0,         
            FILESINUSE = 1,      
            INITIALIZING,        
            INITIALIZED,         
            HELP,                
            DETECTING,           
            DETECTED,            
            PLANNING,            
            PLANNED,             
            APPLYING,            
            CACHING,             
            CACHED,              
            EXECUTING,           
            EXECUTED,            
            APPLIED,             
            FAILED,              
        }

        /// <summary>
        /// Variable which holds path to product installed directory.
        /// </summary>
        private const string WIXSTDBA_VARIABLE_INSTALL_FOLDER = "InstallFolder";

        /// <summary>
        /// Variable which holds path to launch on install complete.
        /// </summary>
        private const string WIXSTDBA_VARIABLE_LAUNCH_TARGET_PATH = "LaunchTarget";

        /// <summary>
        /// Variable which holds path to launch after application complete.
        /// </summary>
        private const string WIXSTDBA_VARIABLE_LAUNCH_TARGET_PATH_AUTOSTART = "LaunchTargetAutostart";

        /// <summary>
        /// Variable which can hold an identifier for a process to launch elevated.
        /// </summary>
        private const string WIXSTDBA_VARIABLE_LAUNCH_TARGET_ELEVATED_ID = "LaunchTargetElevatedId";

        /// <summary>
        /// Variable which holds arguments for launch action.
        /// </summary>
        private const string WIXSTDBA_VARIABLE_LAUNCH_ARGUMENTS = "LaunchArguments";

        /// <summary>
        /// Variable which indicates if launch action should be hidden.
        /// </summary>
        private const string WIXSTDBA_VARIABLE_LAUNCH_HIDDEN = "LaunchHidden";

        /// <summary>
        /// Variable which holds working folder for launch action.
        /// </summary>
        private const string WIXSTDBA_VARIABLE_LAUNCH_WORK_FOLDER = "LaunchWorkingFolder";

        /// <summary>
        /// Global string variable which holds side bar image path.
        /// </summary>
        private const string WIXNCMBA_VARIABLE_UI_SIDE_BAR = "IWSideBar";

        /// <summary>
        /// Global string variable which holds top bar image path.
        /// </summary>
        private const string WIXNCMBA_VARIABLE_UI_TOP_BAR = "IWTopBar";

        /// <summary>
        /// Global string variable which holds logo image path.
        /// </summary>
        private const string WIXNCMBA_VARIABLE_UI_LOGO = "IWLogo";

        /// <summary>
        /// Initializes a new instance of the MainWindow class.
        /// </summary>
        public MainWindow()
        {
            // InstallComponent must run before FindName below, or the named views would not exist
            // yet.
            this.InitializeComponent();
            // Routes every close attempt, including the one from this.Close() calls, through
            // OnClose, which can veto it.
            this.Closing += this.OnWindowClosing;
            // InstallData is stored as the DataContext, so setting it here makes the data visible
            // to the XAML bindings.
            this.InstallData = new InstallerInfo();
            // navigator
            this.PageNavigator = new NCUIPageManager<FrameworkElement>(new List<FrameworkElement>
            {
                (FrameworkElement)FindName("view_loading"),
                (FrameworkElement)FindName("view_license"),
                (FrameworkElement)FindName("view_select_core"),
                (FrameworkElement)FindName("view_select_extra"),
                (FrameworkElement)FindName("view_select_destination"),
                (FrameworkElement)FindName("view_install"),
                (FrameworkElement)FindName("view_repair"),
                (FrameworkElement)FindName("view_progress"),
                (FrameworkElement)FindName("view_complete"),
                (FrameworkElement)FindName("view_error"),
                (FrameworkElement)FindName("view_help")
            }, "view_loading");
        }

        /// <summary>
        /// Vetoes the close whenever OnClose refuses it, for example while apply is running.
        /// </summary>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (!this.OnClose())
            {
                e.Cancel = true;
            }
        }

        public override void OnStartup(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.StartupEventArgs> args)
        {
            base.OnStartup(args);
        }

        /// <summary>
        /// Runs once the engine is available. Every value read here comes from engine variables or
        /// bundle metadata, and later handlers depend on it.
        /// </summary>
        public override void ShowWindow()
        {
            // Load metadata from BootstrapperApplicationData.xml it it exists
            this._metadata.LoadCurrentAssembly(this.Bootstrapper);
            // The raw command-line action; it may be rewritten below before detection.
            Action = this.Bootstrapper.Command.Action;
            plannedAction = LaunchAction.Unknown;
            actualState = NCBAWixState.INITIALIZING;
            // WixBundleInstalled is non-zero when this bundle is already on the machine; any
            // positive value counts as installed.
            var installed = this.Bootstrapper.Engine.NumericVariables["WixBundleInstalled"];
            InstallData.IsInstalled = installed > 0;
            var installFolder = this.Bootstrapper.Engine.StringVariables[WIXSTDBA_VARIABLE_INSTALL_FOLDER];
            // FormatString expands any [Variable] references in the stored folder into a concrete
            // path.
            InstallData.InstallPath = this.Bootstrapper.Engine.FormatString(installFolder);
            // Launch is offered only if a LaunchTarget variable exists; its value is not checked
            // here.
            var canLaunch = this.Bootstrapper.Engine.StringVariables.Contains(WIXSTDBA_VARIABLE_LAUNCH_TARGET_PATH);
            InstallData.CanLaunch = canLaunch;
            if (this.Bootstrapper.Engine.NumericVariables.Contains(WIXSTDBA_VARIABLE_LAUNCH_TARGET_PATH_AUTOSTART))
            {
                this._launchAutostartAfterApplied = this.Bootstrapper.Engine.NumericVariables[WIXSTDBA_VARIABLE_LAUNCH_TARGET_PATH_AUTOSTART] >= 1;
            }
            // The three image variables name files that GetCurrentAssemblyPath resolves into paths
            // for the UI.
            var sba = this.Bootstrapper.Engine.StringVariables[WIXNCMBA_VARIABLE_UI_SIDE_BAR];
            InstallData.SideBarImagePath = this._metadata.GetCurrentAssemblyPath(sba);
            var tba = this.Bootstrapper.Engine.StringVariables[WIXNCMBA_VARIABLE_UI_TOP_BAR];
            InstallData.TopBarImagePath = this._metadata.GetCurrentAssemblyPath(tba);
            var logo = this.Bootstrapper.Engine.StringVariables[WIXNCMBA_VARIABLE_UI_LOGO];
            InstallData.LogoImagePath = this._metadata.GetCurrentAssemblyPath(logo);
            // Core and Extra fragment lists are loaded from the same metadata under different
            // group names, and their texts come from resources.
            this.InstallData.FragmentsCore.LoadMetadata(this.Bootstrapper, this._metadata, "Core");
            this.InstallData.FragmentsCore.Title = quanovel.Properties.Resources.ChooseCoreTitle;
            this.InstallData.FragmentsCore.Info = quanovel.Properties.Resources.ChooseCoreText;
            this.InstallData.FragmentsExtra.LoadMetadata(this.Bootstrapper, this._metadata, "Extra");
            this.InstallData.FragmentsExtra.Title = quanovel.Properties.Resources.ChooseExtraTitle;
            this.InstallData.FragmentsExtra.Info = quanovel.Properties.Resources.ChooseExtraText;
            this.InstallData.BundleName = this._metadata.Bundle.Name;

            // An Install request on an installed bundle becomes Modify, unless the run is resuming
            // after a reboot. For example, installed = 1 and Action = Install gives Modify. An
            // uninstalled bundle asked to Modify or Repair falls back to Install.
            if (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ResumeType.Reboot != this.Bootstrapper.Command.Resume && 0 < installed && LaunchAction.Install == Action)
            {
                Action = LaunchAction.Modify;
            } else if (installed == 0) {
                if (LaunchAction.Modify == Action || LaunchAction.Repair == Action)
                {
                    Action = LaunchAction.Install;
                }
            }
            // set initialized
            SetState(NCBAWixState.INITIALIZED, 0);
            // SetState above has already picked the help or loading page from Action, so only the
            // engine work differs between the two branches.
            if (LaunchAction.Help == Action)
            {
                // Help has different UI than other action so we detect later
                OnShowHelp();
            }
            else
            {
                OnDetect();
            }
        }

        /// <summary>
        /// Gets or sets data present in MainWindow.
        /// </summary>
        public InstallerInfo InstallData
        {
            // Returns null if the DataContext was replaced with something other than an
            // InstallerInfo.
            get { return this.DataContext as InstallerInfo; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Set once in the constructor; owns the list of named views and which one is visible.
        /// </summary>
        internal NCUIPageManager<FrameworkElement> PageNavigator { get; private set; }

        /// <summary>
        /// The button's caption text is used as the command, compared case-insensitively. For
        /// example, "Install" plans an install. Unknown captions only clear the busy flag.
        /// </summary>
        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            InstallData.IsBusy = true;
            Button clicked = sender as Button;
            if (null != clicked && null != clicked.Content && null != this.Bootstrapper && null != this.Bootstrapper.Engine)
            {
                this.Bootstrapper.LogVerbose(String.Format("OnButtonClick {0}", clicked.Content.ToString()));
                switch (clicked.Content.ToString().ToUpperInvariant())
                {
                    case "INSTALL":
                        // Plans through the engine directly, not through OnPlan, so plannedAction
                        // and the PLANNING state are not updated by this path.
                        this.Bootstrapper.Engine.Plan(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Install);
                        break;
                    case "UNINSTALL":
                        this.Bootstrapper.Engine.Plan(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall);
                        break;
                    case "QUIT":
                        this.Close();
                        break;
                    default:
                        InstallData.IsBusy = false;
                        break;
                }
            } else
            {
                InstallData.IsBusy = false;
            }
        }


        /// <summary>
        /// Applies the final status first, so a negative status turns into FAILED before the page
        /// changes.
        /// </summary>
        public override void OnApplyComplete(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ApplyCompleteEventArgs> args)
        {
            this.SetState(NCBAWixState.APPLIED, args.Arguments.Status);
            if (this.IsValid(args))
            {
                // Sets args.Cancel when the engine reports Result.None for the apply.
                if (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.None.Equals(args.Arguments.Result))
                {
                    args.Cancel = true;
                }
            }

            // A pending user cancel overrides the result with Cancel.
            if (CheckCanceled())
            {
                args.Arguments.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Detecting any related bundle disables the autostart launch for the rest of the run.
        /// </summary>
        public override void OnDetectRelatedBundle(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectRelatedBundleEventArgs> args)
        {
            base.OnDetectRelatedBundle(args);
            this._detectRelatedBundle = true;
        }
        public override void OnPlanRelatedBundle(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PlanRelatedBundleEventArgs> args)
        {
            base.OnPlanRelatedBundle(args);
        }

        /// <summary>
        /// Copies the collected package states into both fragment lists before the page changes, so
        /// the install or repair page shows the detected selection.
        /// </summary>
        public override void OnDetectComplete(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectCompleteEventArgs> args)
        {
            this.InstallData.IsBusy = false;
            this.InstallData.FragmentsCore.UpdateFragmentsState(this._packageStates);
            this.InstallData.FragmentsExtra.UpdateFragmentsState(this._packageStates);
            int status = args.Arguments.Status;
            // A negative detect status latches the error, and the window goes to FAILED instead of
            // DETECTED.
            this.SetState(NCBAWixState.DETECTED, status);
            // If we're not interacting with the user, doing a layout or resuming after a reboot, plan right away.
            if (this.Bootstrapper.Command.Display < Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.Full || LaunchAction.Layout == Action || Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ResumeType.Reboot == this.Bootstrapper.Command.Resume)
            {
                // Uses the adjusted Action; in full interactive runs, planning waits for a button
                // click instead.
                this.OnPlan(Action);
            }
        }

        /// <summary>
        /// Detection is cancelled before it starts if the user already confirmed cancel.
        /// </summary>
        public override void OnDetectBegin(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectBeginEventArgs> args)
        {
            base.OnDetectBegin(args);
            if (this.CheckCanceled())
            {
                args.Arguments.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                args.Cancel = true;
            }
        }

        public override void OnDetectPackageBegin(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectPackageBeginEventArgs> args)
        {
            base.OnDetectPackageBegin(args);
            if (this.CheckCanceled())
            {
                args.Arguments.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Records each package's detected state for OnDetectComplete; invalid args are ignored.
        /// </summary>
        public override void OnDetectPackageComplete(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.DetectPackageCompleteEventArgs> args)
        {
            if (this.IsValid(args))
            {
                this._packageStates[args.Arguments.PackageId] = args.Arguments.State;
            }
        }

        /// <summary>
        /// In full UI, error and warning messages are answered by the user and return early,
        /// skipping the base handler and the cancel check. All other messages fall through.
        /// </summary>
        public override void OnExecuteMsiMessage(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ExecuteMsiMessageEventArgs> args)
        {
            if (this.IsValid(args))
            {
                // Show error and warning messages to the user and continue.
                if (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.Full == this.Bootstrapper.Command.Display)
                {
                    if (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.InstallMessage.Error == args.Arguments.MessageType ||
                        Microsoft.Tools.WindowsInstallerXml.Bootstrapper.InstallMessage.Warning == args.Arguments.MessageType)
                    {
                        // DisplayParameters holds the Win32 message box flags: the low four bits
                        // pick the buttons and the next four the icon. The user's choice is
                        // returned, its value matching the engine's Result.
                        args.Arguments.Result = (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result)System.Windows.Forms.MessageBox.Show(args.Arguments.Message, "", (System.Windows.Forms.MessageBoxButtons)(args.Arguments.DisplayParameters & 0xF), (System.Windows.Forms.MessageBoxIcon)(args.Arguments.DisplayParameters & 0xF0));
                        return;
                    }
                }

                // extract the progress information from the filepath
                if (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.InstallMessage.ActionData == args.Arguments.MessageType)
                {
                    // For ActionData messages, the second data field is shown if present;
                    // otherwise the whole message text is shown.
                    InstallData.ExecuteMessage = args.Arguments.Data.ElementAtOrDefault(1) ?? args.Arguments.Message;
                }
                base.OnExecuteMsiMessage(args);

                if (this.CheckCanceled())
                {
                    args.Arguments.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                    args.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The display name is updated only when the package is found in the metadata. A metadata
        /// entry without a DisplayName falls back to the raw package id.
        /// </summary>
        public override void OnExecutePackageBegin(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ExecutePackageBeginEventArgs> args)
        {
            if (this.IsValid(args) && !string.IsNullOrEmpty(args.Arguments.PackageId))
            {
                var pkg = _metadata.GetPackageById(args.Arguments.PackageId);
                if (null != pkg)
                {
                    var name = pkg.DisplayName ?? args.Arguments.PackageId;
                    InstallData.ExecutePackageName = name;
                    InstallData.OverallPackageName = name;
                }
            }
            base.OnExecutePackageBegin(args);
            if (this.CheckCanceled())
            {
                args.Arguments.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                args.Cancel = true;
            }
        }

        public override void OnExecuteProgress(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ExecuteProgressEventArgs> args)
        {
            // Feeds the execute progress bar with the engine's overall percentage.
            InstallData.ExecuteProgressValue = args.Arguments.OverallPercentage;
            if (this.CheckCanceled())
            {
                args.Arguments.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                args.Cancel = true;
            }
        }

        public override void OnExecuteBegin(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ExecuteBeginEventArgs> args)
        {
            // Switches the status text to the planned-action progress text when execution starts.
            InstallData.ProgressInfo.State = InstallData.ProgressInfo.PlanedActionProgress;
            base.OnExecuteBegin(args);
        }

        public override void OnExecuteComplete(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ExecuteCompleteEventArgs> args)
        {
            // Clears the per-package texts so no stale name remains once execution ends.
            InstallData.ExecutePackageName = "";
            InstallData.ExecuteMessage = "";
            InstallData.OverallPackageName = "";

            base.OnExecuteComplete(args);
            if (this.CheckCanceled())
            {
                // Unlike most handlers, only args.Cancel is set here; the result is left
                // unchanged.
                args.Cancel = true;
            }
        }

        public override void OnProgress(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ProgressEventArgs> args)
        {
            // Overall progress covers both caching and executing, separate from the acquire and
            // execute bars.
            InstallData.OverallProgressValue = args.Arguments.OverallPercentage;
            if (this.CheckCanceled())
            {
                args.Arguments.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                args.Cancel = true;
            }
        }

        public override void OnCacheAcquireBegin(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.CacheAcquireBeginEventArgs> args)
        {
            // The status text changes before the base handler and the cancel check run.
            InstallData.ProgressInfo.State = quanovel.Properties.Resources.ProgressStateAcquireBegin;
            base.OnCacheAcquireBegin(args);
            if (this.CheckCanceled())
            {
                args.Cancel = true;
            }
        }

        public override void OnCacheAcquireProgress(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.CacheAcquireProgressEventArgs> args)
        {
            // An empty format resource turns off the per-package percentage text. Otherwise the
            // percent is Progress / Total * 100, cut down to a whole number; for example, 512 of
            // 2048 bytes gives 25.
            if (!string.IsNullOrEmpty(quanovel.Properties.Resources.ProgressStateAcquirePackage))
            {
                InstallData.ProgressInfo.State = String.Format(quanovel.Properties.Resources.ProgressStateAcquirePackage, (int)((double)args.Arguments.Progress / (double)args.Arguments.Total * 100));
            }
            // The acquire bar uses the overall percentage, not the per-package one computed above.
            InstallData.AcquireProgressValue = args.Arguments.OverallPercentage;

            base.OnCacheAcquireProgress(args);
            if (this.CheckCanceled())
            {
                args.Arguments.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                args.Cancel = true;
            }
        }

        public override void OnCacheAcquireComplete(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.CacheAcquireCompleteEventArgs> args)
        {
            // The completion text is shown only when the resource is non-empty.
            if (!string.IsNullOrEmpty(quanovel.Properties.Resources.ProgressStateAcquirePackageComplete))
            {
                InstallData.ProgressInfo.State = quanovel.Properties.Resources.ProgressStateAcquirePackageComplete;
            }
            base.OnCacheAcquireComplete(args);
            if (this.CheckCanceled())
            {
                args.Arguments.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                args.Cancel = true;
            }
        }

        /// <summary>
        /// The name falls back to the package id when the package is missing from the metadata or
        /// has no display name. For example, an unknown id "pkgA" is shown as "pkgA".
        /// </summary>
        public override void OnCachePackageBegin(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.CachePackageBeginEventArgs> args)
        {
            if (this.IsValid(args) && !string.IsNullOrEmpty(args.Arguments.PackageId))
            {
                var pkg = _metadata.GetPackageById(args.Arguments.PackageId);
                var name = null == pkg ? args.Arguments.PackageId : pkg.DisplayName ?? args.Arguments.PackageId;
                InstallData.CachePackageName = name;
                InstallData.OverallPackageName = name;
            }

            base.OnCachePackageBegin(args);

            if (this.CheckCanceled())
            {
                args.Arguments.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Cancel;
                args.Cancel = true;
            }
        }

        /// <summary>
        /// CACHED is above APPLYING in the enum, so SetState accepts it during apply.
        /// </summary>
        public override void OnCacheComplete(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.CacheCompleteEventArgs> args)
        {
            InstallData.ProgressInfo.State = quanovel.Properties.Resources.ProgressStateAcquireDone;
            InstallData.CachePackageName = "";
            this.SetState(NCBAWixState.CACHED, args.Arguments.Status);
            base.OnCacheComplete(args);
        }

        /// <summary>
        /// Reached after OnPlan or a direct Engine.Plan call; on success, apply follows at once
        /// without user input.
        /// </summary>
        public override void OnPlanComplete(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PlanCompleteEventArgs> args)
        {
            // Apply starts only after a successful plan (status 0 or greater); otherwise the busy
            // flag is cleared, and a failed plan's status moves the window to the failed state.
            if (this.IsValid(args) && 0 <= args.Arguments.Status && null != this.Bootstrapper && null != this.Bootstrapper.Engine)
            {
                this.SetState(NCBAWixState.PLANNED, args.Arguments.Status);
                this.OnApply();
            } else
            {
                InstallData.IsBusy = false;
                if (this.IsValid(args))
                {
                    this.SetState(NCBAWixState.PLANNED, args.Arguments.Status);
                }
            }
        }

        /// <summary>
        /// Shows the error page directly without calling SetState, so actualState and _errorState
        /// stay as they were.
        /// </summary>
        public override void OnError(WixWPF.WPFBootstrapperEventArgs<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs> args)
        {
            InstallData.Message = args.Arguments.ErrorMessage;
            PageNavigator.ShowView("view_error");
        }

        /// <summary>
        /// Copies every user choice into engine variables before planning the install, because the
        /// engine reads them while planning.
        /// </summary>
        private void OnInstallClick(object sender, RoutedEventArgs e)
        {
            InstallData.IsBusy = true;
            Button button = e.OriginalSource as Button;
            Bootstrapper.LogVerbose("OnInstallClick");
            if (null != button && null != Bootstrapper && null != Bootstrapper.Engine)
            {
                // Disabling the button keeps a second click from planning twice while this plan is
                // running.
                button.IsEnabled = false;

                // The chosen folder is compared without trailing backslashes, using exact string
                // equality. Only the 64-bit Program Files folder is mapped to the 32-bit one; any
                // other path is used unchanged for x86 applications.
                string selectedNormalized = InstallData.InstallPath.TrimEnd('\\');
                string program64Normalized = Bootstrapper.Engine.FormatString("[ProgramFiles64Folder]").TrimEnd('\\');
                if (selectedNormalized == program64Normalized)
                {
                    selectedNormalized = Bootstrapper.Engine.FormatString("[ProgramFilesFolder]").TrimEnd('\\');
                }
                // The trailing backslash is also removed from the path actually stored, so
                // InstallFolder never ends in one.
                InstallData.InstallPath = InstallData.InstallPath.TrimEnd('\\');
                Bootstrapper.LogVerbose(String.Format("OnInstallClick Start install to {0}", InstallData.InstallPath));
                Bootstrapper.Engine.StringVariables[WIXSTDBA_VARIABLE_INSTALL_FOLDER] = InstallData.InstallPath;
                Bootstrapper.Engine.StringVariables["InstallFolderX86App"] = selectedNormalized;

                // Engine numeric variables take 1 or 0, not booleans.
                Bootstrapper.Engine.NumericVariables["CreateDesktopShortcut"] = InstallData.CreateDesktopIcons ? 1 : 0;
                // Each fragment gets its own CanInstall_<Id> flag. Core and extra share the same
                // name pattern, so an id found in both lists ends with the extra list's selection.
                foreach (IWFragment fragment in InstallData.FragmentsCore.Fragments)
                {
                    Bootstrapper.Engine.NumericVariables["CanInstall_" + fragment.Id] = fragment.IsSelected ? 1 : 0;
                }
                foreach (IWFragment fragment in InstallData.FragmentsExtra.Fragments)
                {
                    Bootstrapper.Engine.NumericVariables["CanInstall_" + fragment.Id] = fragment.IsSelected ? 1 : 0;
                }
                // e.Handled stops the click from bubbling further once planning has started.
                OnPlan(LaunchAction.Install);
                e.Handled = true;
            } else
            {
                InstallData.IsBusy = false;
            }
        }

        /// <summary>
        /// Uninstall needs no variables set; it goes straight to planning.
        /// </summary>
        private void OnUninstallClick(object sender, RoutedEventArgs e)
        {
            InstallData.IsBusy = true;
            Button button = e.OriginalSource as Button;
            Bootstrapper.LogVerbose("OnUninstallClick");
            if (null != button && null != Bootstrapper && null != Bootstrapper.Engine)
            {
                Bootstrapper.LogVerbose("OnUninstallClick Start");
                OnPlan(LaunchAction.Uninstall);
            } else
            {
                InstallData.IsBusy = false;
            }
        }

        /// <summary>
        /// Repair plans the same way as uninstall, with a different action.
        /// </summary>
        private void OnRepairClick(object sender, RoutedEventArgs e)
        {
            InstallData.IsBusy = true;
            Button button = e.OriginalSource as Button;
            Bootstrapper.LogVerbose("OnRepairClick");
            if (null != button && null != Bootstrapper && null != Bootstrapper.Engine)
            {
                Bootstrapper.LogVerbose("OnRepairClick Start");
                OnPlan(LaunchAction.Repair);
            }
            else
            {
                InstallData.IsBusy = false;
            }
        }

        /// <summary>
        /// Cancel button clicked.
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            // Cancel goes through Close, so OnClose decides whether to prompt or to refuse.
            Bootstrapper.LogVerbose("OnCancelClick");
            if (null != Bootstrapper && null != Bootstrapper.Engine)
            {
                Bootstrapper.LogVerbose("OnCancelClick Start");
                this.Close();
            } else
            {
                InstallData.IsBusy = false;
            }
        }

        /// <summary>
        /// The dialog needs a real owner handle, so nothing happens before the window has one.
        /// </summary>
        private void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            IntPtr ptr = new WindowInteropHelper(this).Handle;
            if (ptr != IntPtr.Zero)
            {
                FolderBrowserDialogEx fbd = new FolderBrowserDialogEx();
                fbd.Description = "Select install directory";
                fbd.SelectedPath = InstallData.InstallPath;
                // The path is replaced only when the dialog returns true; cancelling keeps the old
                // value.
                if (true == fbd.RunDialog(ptr))
                {
                    InstallData.InstallPath = fbd.SelectedPath;
                }
            }
        }
        /// <summary>
        /// Both branches end with the window closing, because launchExecutable closes it in its
        /// finally block.
        /// </summary>
        private void OnLaunchClick(object sender, RoutedEventArgs e)
        {
            if (InstallData.LaunchRequested)
            {
                this.launchExecutable();
            } else
                this.Close();
        }
        /// <summary>
        /// Returns true only when the shield display flag is set and a debugger is attached by
        /// Debugger.Launch.
        /// </summary>
        private bool waitForDebugger(int ms)
        {
            if (InstallData.IsShieldDisplayRequired && Debugger.Launch())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the launch settings from engine variables. If an elevated id exists, launching
        /// goes through the engine; otherwise it uses a shell start. The window is closed whatever
        /// happens.
        /// </summary>
        private bool launchExecutable()
        {
            var unformattedProcessToLaunch = "";
            var unformattedArgumentsToLaunch = "";
            var elevatedId = "";
            var shellLaunchPath = "";
            var shellLaunchArguments = "";
            var unformattedWorkingFolder = "";
            try
            {
                // Read without a Contains check, so a missing LaunchTarget throws and is caught by
                // the logging handler below.
                unformattedProcessToLaunch = this.Bootstrapper.Engine.StringVariables[WIXSTDBA_VARIABLE_LAUNCH_TARGET_PATH];
                shellLaunchPath = this.Bootstrapper.Engine.FormatString(unformattedProcessToLaunch);

                if (this.Bootstrapper.Engine.StringVariables.Contains(WIXSTDBA_VARIABLE_LAUNCH_TARGET_ELEVATED_ID))
                {
                    elevatedId = this.Bootstrapper.Engine.StringVariables[WIXSTDBA_VARIABLE_LAUNCH_TARGET_ELEVATED_ID];
                }

                if (this.Bootstrapper.Engine.StringVariables.Contains(WIXSTDBA_VARIABLE_LAUNCH_ARGUMENTS))
                {
                    unformattedArgumentsToLaunch = this.Bootstrapper.Engine.StringVariables[WIXSTDBA_VARIABLE_LAUNCH_ARGUMENTS];
                }

                bool launchHidden = this.Bootstrapper.Engine.StringVariables.Contains(WIXSTDBA_VARIABLE_LAUNCH_HIDDEN);

                if (this.Bootstrapper.Engine.StringVariables.Contains(WIXSTDBA_VARIABLE_LAUNCH_WORK_FOLDER))
                {
                    unformattedWorkingFolder = this.Bootstrapper.Engine.StringVariables[WIXSTDBA_VARIABLE_LAUNCH_WORK_FOLDER];
                }

                // An elevated id routes the launch to the engine with the arguments still
                // unformatted. The path variable is not used on this branch.
                if (!string.IsNullOrEmpty(elevatedId))
                {
                    IntPtr ptr = new WindowInteropHelper(this).Handle;

                    // The launch target is set to launch elevated, send it to the engine to process.
                    this.Bootstrapper.Engine.LaunchApprovedExe(ptr, elevatedId, unformattedArgumentsToLaunch, 0);
                }
                else
                {
                    // Arguments are formatted only on the shell path, and only when present.
                    if (!String.IsNullOrEmpty(unformattedArgumentsToLaunch))
                    {
                        shellLaunchArguments = this.Bootstrapper.Engine.FormatString(unformattedArgumentsToLaunch);
                    }
                    var pInfo = new ProcessStartInfo(shellLaunchPath, shellLaunchArguments);
                    pInfo.WindowStyle = ProcessWindowStyle.Normal;
                    // The "open" verb starts the target through the shell rather than as a raw
                    // process image.
                    pInfo.Verb = "open";
                    Process.Start(pInfo);
                }
            }
            catch (Exception exLaunch) { this.Bootstrapper.LogError(exLaunch); }
            finally
            {
                // Runs after both success and a logged failure, so the installer exits after any
                // launch attempt.
                this.Close();
            }
            // The result is always true; failures show only in the log.
            return true;
        }


        /// <summary>
        /// Help goes straight to the HELP state. OnClose treats that state as closable at any time.
        /// </summary>
        private void OnShowHelp()
        {
            this.SetState(NCBAWixState.HELP, 0);

            if (this.Bootstrapper.Command.Display > Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.None)
            {
                this.Show();
            }
        }

        private void OnDetect()
        {
            // The architecture check runs only when the bundle defines BuildArchitecture;
            // otherwise detection starts directly.
            if (this.Bootstrapper.Engine.StringVariables.Contains("BuildArchitecture")) {
                // BuildArchitecture = "x64" NOT VersionNT64
                this.Bootstrapper.Engine.EvaluateCondition("BuildArchitecture = \"x64\"");
                this.Bootstrapper.Engine.EvaluateCondition("NOT VersionNT64");
                // True only for an x64 build on a system without VersionNT64. In that case the run
                // fails without detecting.
                if (this.Bootstrapper.Engine.EvaluateCondition("NOT VersionNT64 AND BuildArchitecture = \"x64\""))
                {
                    // The planned action is set to Install so the failure text reads as a failed
                    // install.
                    InstallData.ProgressInfo.PlannedAction = LaunchAction.Install;
                    var buildArchitecture = this.Bootstrapper.Engine.StringVariables["BuildArchitecture"];
                    // The bundle name and architecture are stored as arguments for the error text,
                    // for example "Suite (x64)".
                    NCWixError.setErrorArgs(NCWixError.NCWE_INVALID_ARCHITECTURE, new string[] { String.Format("{0} ({1})", InstallData.BundleName, buildArchitecture) });
                    // The error code is passed as the status, so a negative code also latches
                    // _errorState.
                    this.SetState(NCBAWixState.FAILED, NCWixError.NCWE_INVALID_ARCHITECTURE);
                    if (this.Bootstrapper.Command.Display > Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.None)
                    {
                        this.Show();
                    }
                }
                else
                {
                    this.SetState(NCBAWixState.DETECTING, 0);

                    // Only synchronously detect when the bundle is being run in UI mode (because UI is on the main thread), otherwise the
                    // rendezvous window handle is invalid when this thread ends because it ends before the Detect completes on the UX thread.
                    if (this.Bootstrapper.Command.Display > Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.None)
                    {
                        this.Show();
                    }
                    this.Bootstrapper.Engine.Detect();
                }
            } else
            {
                this.SetState(NCBAWixState.DETECTING, 0);

                // Only synchronously detect when the bundle is being run in UI mode (because UI is on the main thread), otherwise the
                // rendezvous window handle is invalid when this thread ends because it ends before the Detect completes on the UX thread.
                if (this.Bootstrapper.Command.Display > Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.None)
                {
                    this.Show();
                }
                this.Bootstrapper.Engine.Detect();
            }
        }

        /// <summary>
        /// The only place besides ShowWindow that writes plannedAction. The engine answers through
        /// OnPlanComplete.
        /// </summary>
        private void OnPlan(LaunchAction action)
        {
            this.plannedAction = action;
            InstallData.ProgressInfo.PlannedAction =  action;
            // PLANNING switches the UI to the progress page before the engine starts work.
            this.SetState(NCBAWixState.PLANNING, 0);
            this.Bootstrapper.Engine.Plan(action);
        }

        /// <summary>
        /// Called only from OnPlanComplete after a successful plan.
        /// </summary>
        private void OnApply()
        {
            this.SetState(NCBAWixState.APPLYING, 0);
            IntPtr ptr = new WindowInteropHelper(this).Handle;
            // The window handle is passed as the parent for any UI the engine shows during apply.
            this.Bootstrapper.Engine.Apply(ptr);
        }

        /// <summary>
        /// Called when the window is closing.
        /// </summary>
        /// <returns>Returns true when close is acceptable.</returns>
        private bool OnClose()
        {
            // Decides whether the window may close: APPLIED, FAILED and HELP may always close.
            // Full UI asks the user; any other mode allows it. Active apply and files-in-use
            // always refuse.
            bool fClose = false;

            if (NCBAWixState.APPLIED <= actualState || NCBAWixState.HELP == actualState)
            {
                fClose = true;
            }
            else if (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.Full == this.Bootstrapper.Command.Display)
            {
                // The prompt runs before the apply check below, so confirming cancel during apply
                // still sets the cancel flag. The window stays open, and the following engine
                // callbacks return Cancel.
                fClose = this.PromptCancel();
            }
            else
            {
                fClose = true; // the user closed the window to cancel reboots or just can't close the window when embedded.
            }

            // Do not allow closing while it's actively checking for files in use or not allow closing while it's applying.
            if (NCBAWixState.APPLYING <= actualState && NCBAWixState.APPLIED > actualState || NCBAWixState.FILESINUSE == actualState)
            {
                fClose = false;
            }

            return fClose;
        }

        /// <summary>
        /// The cancel flag follows the latest answer: Yes sets it and No clears it.
        /// </summary>
        private bool PromptCancel()
        {
            MessageBoxResult result = MessageBox.Show(quanovel.Properties.Resources.ConfirmCancel, String.Format(quanovel.Properties.Resources.Title, InstallData.BundleName), MessageBoxButton.YesNo, MessageBoxImage.Warning);
            this._isCanceled = result == MessageBoxResult.Yes;
            return result == MessageBoxResult.Yes;
        }

        private bool CheckCanceled()
        {
            return this._isCanceled;
        }

        /// <summary>
        /// Latches errors, keeps the state moving only forward, closes or auto-launches after
        /// apply, and switches the page when the state's page differs. For example, status -5
        /// stores _errorState = -5, so a later SetState(APPLIED, 0) still becomes FAILED.
        /// </summary>
        private void SetState(NCBAWixState state, int status)
        {
            if (0 > status)
            {
                this._errorState = status;
            }

            if (0 > this._errorState)
            {
                state = NCBAWixState.FAILED;
            }

            // Update the state only if its a higher state.
            if (NCBAWixState.OPTIONS == state || NCBAWixState.FILESINUSE == state || this.actualState < state)
            {
                NCBAWixState priorState = this.actualState;
                this.actualState = state;

                // Once applied, close the window when the full UI is not shown.
                if (NCBAWixState.APPLIED <= actualState)
                {
                    // Passive, None and Embedded runs close as soon as APPLIED or FAILED is
                    // reached, with no final page.
                    if (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.Full > this.Bootstrapper.Command.Display)
                    {
                        // When paissively installing while downloading, the BA exits before the dowload is complete.
                        // We tried to suppress the final UI sceen to prevent transitional UI. 
                        // During active install, UI is handled UI from the engine. And when active it gets handled within OnApply
                        this.Close();
                    }
                }

                // Auto-launch requires the autostart flag, no related bundle, full UI and a
                // planned Install. For example, Repair or Uninstall never auto-launch.
                if (this._launchAutostartAfterApplied && !this._detectRelatedBundle && NCBAWixState.APPLIED == this.actualState)
                {
                    if (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.Full == this.Bootstrapper.Command.Display && Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Install == this.plannedAction)
                    {
                        var canLaunch = this.Bootstrapper.Engine.StringVariables.Contains(WIXSTDBA_VARIABLE_LAUNCH_TARGET_PATH);
                        // plannedAction > Uninstall relies on the engine's enum order; Install
                        // passes this check.
                        InstallData.CanLaunch = canLaunch && plannedAction > LaunchAction.Uninstall;
                        InstallData.LaunchRequested = true;
                        // Launches and closes at once, so the return below skips the page switch.
                        this.OnLaunchClick(null, null);
                        return;
                    }
                }

                // Page ids are compared before and after, so repeated states mapping to the same
                // page do not reshow it.
                var priorPageId = GetPageId(priorState);
                var pageId = GetPageId(this.actualState);
                if (priorPageId != pageId)
                {
                    PageNavigator.ShowView(pageId);
                }
            }
        }

        /// <summary>
        /// Maps a state to a page id and sets the status message as a side effect. Modes other than
        /// Passive and Full always return "view_loading".
        /// </summary>
        private string GetPageId(NCBAWixState state)
        {
            string pageId = "view_loading";
            // if passive installtion
            if (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.Passive == this.Bootstrapper.Command.Display)
            {
                // Passive runs never show the wizard pages. Any state not listed, including
                // APPLIED and FAILED, shows the loading page.
                switch (state)
                {
                    case NCBAWixState.INITIALIZED:
                        if (LaunchAction.Help == Action)
                        {
                            InstallData.Message = "";
                            pageId = "view_help";
                        }
                        else
                        {
                            InstallData.Message = "Detecting previous installations";
                            pageId = "view_loading";
                        }
                        break;
                    case NCBAWixState.HELP:
                        InstallData.Message = "";
                        pageId = "view_help";
                        break;
                    case NCBAWixState.DETECTING:
                        InstallData.Message = "Detecting previous installations";
                        pageId = "view_loading";
                        break;
                    case NCBAWixState.DETECTED:
                    case NCBAWixState.PLANNING:
                    case NCBAWixState.PLANNED:
                    case NCBAWixState.APPLYING:
                    case NCBAWixState.CACHING:
                    case NCBAWixState.CACHED:
                    case NCBAWixState.EXECUTING:
                    case NCBAWixState.EXECUTED:
                        // The message names the planned action through the localization helper.
                        InstallData.Message = NCWixLocalization.ToString(plannedAction);
                        pageId = "view_progress";
                        break;
                    default:
                        InstallData.Message = "Detecting previous installations";
                        pageId = "view_loading";
                    break;
                }
            }
            else if (Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Display.Full == this.Bootstrapper.Command.Display)
            {
                switch (state)
                {
                    // These two keep the default "view_loading" id.
                    case NCBAWixState.OPTIONS:
                    case NCBAWixState.FILESINUSE:
                        // nothing to show
                        break;
                    case NCBAWixState.INITIALIZING:
                        // nothing to show
                        pageId = null;
                        break;
                    case NCBAWixState.INITIALIZED:
                        if (LaunchAction.Help == Action)
                        {
                            InstallData.Message = "";
                            pageId = "view_help";
                        }
                        else
                        {
                            InstallData.Message = "Detecting previous installations";
                            pageId = "view_loading";
                        }
                        break;
                    case NCBAWixState.HELP:
                        InstallData.Message = "";
                        pageId = "view_help";
                        break;
                    case NCBAWixState.DETECTING:
                        InstallData.Message = "Detecting previous installations";
                        pageId = "view_loading";
                        break;
                    case NCBAWixState.DETECTED:
                        // Only the listed actions choose a page; any other action, such as Layout,
                        // keeps "view_loading".
                        switch (Action)
                        {
                            case LaunchAction.Install:
                                InstallData.Message = "Welcom to the ZaltaVex suite installer. This installer install ZaltaVex products.";
                                pageId = "view_install";
                                break;
                            case LaunchAction.Uninstall:
                            case LaunchAction.Repair:
                            case LaunchAction.Modify:
                                InstallData.Message = "Choose action.";
                                pageId = "view_repair";
                                break;
                        }
                        break;
                    case NCBAWixState.PLANNING:
                    case NCBAWixState.PLANNED:
                    case NCBAWixState.APPLYING:
                    case NCBAWixState.CACHING:
                    case NCBAWixState.CACHED:
                    case NCBAWixState.EXECUTING:
                    case NCBAWixState.EXECUTED:
                        InstallData.Message = NCWixLocalization.ToString(plannedAction);
                        pageId = "view_progress";
                        break;
                    case NCBAWixState.APPLIED:
                        // Launch is offered after install-type actions only when a LaunchTarget
                        // variable exists.
                        var canLaunch = this.Bootstrapper.Engine.StringVariables.Contains(WIXSTDBA_VARIABLE_LAUNCH_TARGET_PATH);
                        InstallData.CanLaunch = canLaunch && plannedAction > LaunchAction.Uninstall;
                        InstallData.Message = String.Format("{0} {1} Success", NCWixLocalization.ToString(plannedAction), this._metadata.Bundle.Name);
                        pageId = "view_complete";
                        break;
                    case NCBAWixState.FAILED:
                        // The error code is shown as its low 16 bits in eight hex digits. For
                        // example, -5 is 0xFFFFFFFB, which shows as "0x0000FFFB".
                        if (0 > this._errorState)
                        {
                            string errorMessage = NCWixError.errnoToMessage(this._errorState);
                            InstallData.ErrorMessage = String.Format("0x{0:X8} - {1}", this._errorState & 0xffff, errorMessage);
                        }
                        // The failure message names the last package shown, which is empty if
                        // execution already completed.
                        InstallData.Message = String.Format("{0} {1} Failed", NCWixLocalization.ToString(plannedAction), InstallData.OverallPackageName);
                        pageId = "view_error";
                        break;
                }
            }
            return pageId;
        }

        /// <summary>
        /// The sender's Name is taken as the current page id. The next page itself comes from
        /// _staticPageActual, not from that name.
        /// </summary>
        private void GoToNextPage(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if(null != element)
            {
                string priorPageId = element.Name;
                string pageId = this.GetNextPage(element.Name);

                if (priorPageId != pageId)
                {
                    PageNavigator.ShowView(pageId);
                }
            }
        }

        /// <summary>
        /// Mirrors GoToNextPage, using GetPrevPage.
        /// </summary>
        private void GoToPrevPage(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if(null != element)
            {
                string priorPageId = element.Name;
                string pageId = this.GetPrevPage(element.Name);

                if (priorPageId != pageId)
                {
                    PageNavigator.ShowView(pageId);
                }
            }
        }
        /// <summary>
        /// Index into _staticPages for the wizard page now shown; it must track the visible page
        /// for next and back to work.
        /// </summary>
        private int _staticPageActual = 0;
        /// <summary>
        /// Indexes: 0 install, 1 license, 2 core selection, 3 extra selection, 4 destination.
        /// </summary>
        private List<string> _staticPages = new List<string>(new string[]{
                 "view_install", "view_license", "view_select_core", "view_select_extra" , "view_select_destination"
            });
        /// <summary>
        /// Moves forward by one page, skipping empty selection pages. For example, from license
        /// with no core fragments it goes to index 3, and with no fragments at all to index 4.
        /// </summary>
        private string GetNextPage(string actual)
        {
            if(actual == "view_license")
            {
                if(InstallData.FragmentsCore.Fragments.Count == 0 && InstallData.FragmentsExtra.Fragments.Count == 0)
                {
                    this._staticPageActual = 4;
                    return this._staticPages[_staticPageActual];
                }
                if( InstallData.FragmentsCore.Fragments.Count == 0)
                {
                    this._staticPageActual = 3;
                    return this._staticPages[_staticPageActual];
                }
            } else if (actual == "view_select_core")
            {
                // From the core page with no extra fragments, it jumps straight to the destination
                // page at index 4.
                if (InstallData.FragmentsExtra.Fragments.Count == 0)
                {
                    this._staticPageActual = 4;
                    return this._staticPages[_staticPageActual];
                }
            }
            // The index is increased before it is read, so from index 0 the result is
            // "view_license".
            return this._staticPages[++_staticPageActual];
        }

        /// <summary>
        /// Moves back by one page, skipping empty selection pages. For example, from destination
        /// with no extra fragments it goes to index 2, and with no fragments at all to index 1.
        /// </summary>
        private string GetPrevPage(string actual)
        {

            if (actual == "view_select_destination")
            {
                if (InstallData.FragmentsCore.Fragments.Count == 0 && InstallData.FragmentsExtra.Fragments.Count == 0)
                {
                    this._staticPageActual = 1;
                    return this._staticPages[_staticPageActual];
                }
                if (InstallData.FragmentsExtra.Fragments.Count == 0)
                {
                    this._staticPageActual = 2;
                    return this._staticPages[_staticPageActual];
                }
            }
            else if (actual == "view_select_extra")
            {
                // From the extra page with no core fragments, back leads to the license page at
                // index 1.
                if (InstallData.FragmentsCore.Fragments.Count == 0)
                {
                    this._staticPageActual = 1;
                    return this._staticPages[_staticPageActual];
                }
            }
            // The index is decreased before it is read, so from index 2 the result is
            // "view_license".
            return this._staticPages[--_staticPageActual];
        }
    }
}
