/*
 * View model for the installer window. It exposes install state, progress values, messages and
 * image paths to bindings through BaseBAObject's change notifications. It owns a ProgressInfo,
 * which reads BundleName back from it, and two FragmentsInfo lists. CanInstall, CanUninstall,
 * OverallCalculatedProgressValue and CacheAcquireEnabled are computed and have no setter. For that
 * reason the setters of the fields they depend on also name them in their notifications. Some
 * setters skip notifying when the value is unchanged, while others notify on every assignment.
 */
using System.Windows.Media.Imaging;

using form.zaltavex.multiinstaller;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

using WixWPF;

namespace form.zaltavex.multiinstaller.testUI
{
    public class InstallerInfo : BaseBAObject
    {
        public InstallerInfo()
        {
            // Field initializers have already run at this point, so BundleName is an empty string
            // rather than null when ProgressInfo first formats with it.
            _progressInfo = new ProgressInfo(this);
        }

        #region Basic state

        /// <summary>
        /// CanInstall and CanUninstall are always opposite, because both come from IsInstalled,
        /// whose setter notifies them.
        /// </summary>
        public bool CanInstall
        {
            get { return !IsInstalled; }
        }

        public bool CanUninstall
        {
            get { return IsInstalled; }
        }

        private bool _isInstalled = false;
        public bool IsInstalled
        {
            get
            {
                return _isInstalled;
            }
            set
            {
                // Raises all three names on every set, even an unchanged one, because the two Can
                // properties have no setter of their own.
                _isInstalled = value;
                OnPropertiesChanged("IsInstalled", "CanInstall", "CanUninstall");
            }
        }
        #endregion
        #region "IsBusy" state.

        bool _isBusy = false;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertiesChanged("IsBusy");
            }
        }

        string _message = string.Empty;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertiesChanged("Message");
            }
        }

        /// <summary>
        /// Both read through on each get, so every read of ShieldIcon builds a new bitmap from the
        /// shell.
        /// </summary>
        public bool IsShieldDisplayRequired { get { return AdmninShieldHelper.IsShieldDisplayRequired; } }
        public BitmapSource ShieldIcon { get { return AdmninShieldHelper.getShieldIcon(); } }

        /// <summary>
        /// Default path is a fixed literal; the setter notifies on every assignment.
        /// </summary>
        private string _installPath = @"C:\Program Files (x86)\";
        public string InstallPath { get { return _installPath; } set { _installPath = value; OnPropertiesChanged("InstallPath"); } }

        #endregion

        #region "Install" state.

        private int _primaryProgressMax = 0;
        public int PrimaryProgressMax
        {
            get
            {
                return _primaryProgressMax;
            }
            set
            {
                if (_primaryProgressMax != value)
                {
                    _primaryProgressMax = value;
                    OnPropertiesChanged("PrimaryProgressMax");
                }
            }
        }

        private int _overallProgressValue = 0;

        public int OverallProgressValue
        {
            get
            {
                return _overallProgressValue;
            }
            set
            {
                if (_overallProgressValue != value)
                {
                    _overallProgressValue = value;
                    OnPropertiesChanged("OverallProgressValue");
                }
            }
        }

        /// <summary>
        /// Blends the two phases equally, with integer division applied to each half. Example:
        /// acquire 60 and execute 40 give 30 + 20 = 50. Both at 1 give 0 + 0 = 0, and both at 100
        /// give 100.
        /// </summary>
        public int OverallCalculatedProgressValue
        {
            get
            {
                return ((_acquireProgressValue * 50 / 100) + (_executeProgressValue * 50 / 100));
            }
        }

        private string _overallPackageName = "";

        public string OverallPackageName
        {
            get
            {
                return _overallPackageName;
            }
            set
            {
                if (_overallPackageName != value)
                {
                    _overallPackageName = value;
                    OnPropertiesChanged("OverallPackageName");
                }
            }
        }

        private int _executeProgressValue = 0;

        public int ExecuteProgressValue
        {
            get
            {
                return _executeProgressValue;
            }
            set
            {
                if (_executeProgressValue != value)
                {
                    _executeProgressValue = value;
                    // Also names OverallCalculatedProgressValue, since that value is built from
                    // this field.
                    OnPropertiesChanged("ExecuteProgressValue", "OverallCalculatedProgressValue");
                }
            }
        }
        private string _executePackageName = "";


        public string ExecutePackageName
        {
            get
            {
                return _executePackageName;
            }
            set
            {

                if (_executePackageName != value)
                {
                    _executePackageName = value;
                    OnPropertiesChanged("ExecutePackageName");
                }
            }
        }

        private string _executeMessage = "";

        public string ExecuteMessage
        {
            get { return _executeMessage; }
            set
            {
                if (_executeMessage != value)
                {
                    _executeMessage = value;
                    OnPropertiesChanged("ExecuteMessage");
                }
            }
        }

        private int _acquireProgressValue = 0;
        public int AcquireProgressValue
        {
            get
            {
                return _acquireProgressValue;
            }
            set
            {
                if (_acquireProgressValue != value)
                {
                    _acquireProgressValue = value;
                    // Names OverallCalculatedProgressValue because the blended value reads this
                    // field.
                    OnPropertiesChanged("AcquireProgressValue", "OverallCalculatedProgressValue", "CacheAcquireEnabled");
                }
            }
        }
        private string _cachePackageName = "";

        public string CachePackageName
        {
            get
            {
                // Reads always carry the "Acquire " prefix, while the setter compares against the
                // raw field. An empty name therefore reads as "Acquire " followed by nothing.
                return string.Format("Acquire {0}", _cachePackageName);
            }
            set
            {

                if (_cachePackageName != value)
                {
                    _cachePackageName = value;
                    OnPropertiesChanged("CachePackageName", "CacheAcquireEnabled");
                }
            }
        }

        public bool CacheAcquireEnabled
        {
            get
            {
                // True once a non-empty package name has been set; setting it back to empty or
                // null turns it off.
                return !string.IsNullOrEmpty(_cachePackageName);
            }
        }


        private string _errorMessage = "";

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                OnPropertiesChanged("ErrorMessage");
            }
        }

        private bool _canLaunch = false;

        public bool CanLaunch
        {
            get { return _canLaunch; }
            set
            {
                if (_canLaunch != value)
                {
                    _canLaunch = value;
                    OnPropertiesChanged("CanLaunch");
                }
            }
        }

        private bool _launchRequested = false;

        public bool LaunchRequested
        {
            get { return _launchRequested; }
            set
            {
                if (_launchRequested != value)
                {
                    _launchRequested = value;
                    OnPropertiesChanged("LaunchRequested");
                }
            }
        }

        #endregion

        /// <summary>
        /// Defaults to true, so the option starts checked in any bound control.
        /// </summary>
        private bool _createDesktopIcons = true;
        public bool CreateDesktopIcons
        {
            get { return _createDesktopIcons; }
            set
            {
                if (_createDesktopIcons != value)
                {
                    _createDesktopIcons = value;
                    OnPropertiesChanged("CreateDesktopIcons");
                }
            }
        }


        ProgressInfo _progressInfo;
        public ProgressInfo ProgressInfo
        {
            get { return _progressInfo; }
        }

        /// <summary>
        /// Created once and exposed read-only, so bindings can hold on to them. Which packages land
        /// in each list depends on the category that callers pass to LoadMetadata.
        /// </summary>
        FragmentsInfo _fragmentsCore = new FragmentsInfo();
        public FragmentsInfo FragmentsCore
        {
            get { return _fragmentsCore; }
        }

        FragmentsInfo _fragmentsExtra = new FragmentsInfo();
        public FragmentsInfo FragmentsExtra
        {
            get { return _fragmentsExtra; }
        }

        string _bundleName = "";
        public string BundleName
        {
            get { return _bundleName; }
            // Notifies only BundleName. ProgressInfo formats with it on each get but does not
            // refresh its own texts when it changes.
            set { _bundleName = value; OnPropertiesChanged("BundleName"); }
        }


        /// <summary>
        /// The image paths notify like the other properties, so bindings that read them before
        /// ShowWindow sets them show the images once they are set.
        /// </summary>
        string _sideBarImagePath;
        public string SideBarImagePath
        {
            get { return _sideBarImagePath; }
            set { _sideBarImagePath = value; OnPropertiesChanged("SideBarImagePath"); }
        }

        string _topBarImagePath;
        public string TopBarImagePath
        {
            get { return _topBarImagePath; }
            set { _topBarImagePath = value; OnPropertiesChanged("TopBarImagePath"); }
        }

        string _logoImagePath;
        public string LogoImagePath
        {
            get { return _logoImagePath; }
            set { _logoImagePath = value; OnPropertiesChanged("LogoImagePath"); }
        }
    }
}
