using System.Runtime.CompilerServices;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// Burn's BootstrapperCore creates the bootstrapper named here; it opens the startup window.
[assembly: BootstrapperApplication(typeof(WixWPF.WPFBootstrapper))]
[assembly: WixWPF.StartupWindow(typeof(form.zaltavex.multiinstaller.testUI.MainWindow))]
[assembly: InternalsVisibleTo("quanovel.Tests")]
