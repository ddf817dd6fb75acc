// Stand-in of the WixWPF library, written from what this project calls.
using System;
using System.Configuration;
using System.Reflection;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace WixWPF
{
    /// <summary>
    /// The managed bootstrapper application that Burn starts: it creates the window named by the
    /// host assembly's StartupWindowAttribute and hands the engine's events to it.
    /// </summary>
    public class WPFBootstrapper : BootstrapperApplication
    {
        public void LogVerbose(string message)
        {
            this.Engine.Log(LogLevel.Verbose, message);
        }

        public void LogError(Exception exception)
        {
            this.Engine.Log(LogLevel.Error, exception.ToString());
        }

        /// <summary>
        /// Runs on the UI thread that BootstrapperCore starts, until the window has closed, also
        /// when it is never shown; then tells the engine to quit with the apply status.
        /// </summary>
        protected override void Run()
        {
            HostSection host = (HostSection)ConfigurationManager.GetSection("wix.bootstrapper/host");
            StartupWindowAttribute startup = (StartupWindowAttribute)Attribute.GetCustomAttribute(Assembly.Load(host.AssemblyName), typeof(StartupWindowAttribute));
            BaseBAWindow window = (BaseBAWindow)Activator.CreateInstance(startup.WindowType);
            window.Bootstrapper = this;
            int status = 0;

            this.DetectBegin += (sender, e) => Forward(window, e, window.OnDetectBegin);
            this.DetectRelatedBundle += (sender, e) => Forward(window, e, window.OnDetectRelatedBundle);
            this.DetectPackageBegin += (sender, e) => Forward(window, e, window.OnDetectPackageBegin);
            this.DetectPackageComplete += (sender, e) => Forward(window, e, window.OnDetectPackageComplete);
            this.DetectComplete += (sender, e) => Forward(window, e, window.OnDetectComplete);
            this.PlanRelatedBundle += (sender, e) => Forward(window, e, window.OnPlanRelatedBundle);
            this.PlanComplete += (sender, e) => Forward(window, e, window.OnPlanComplete);
            this.CacheAcquireBegin += (sender, e) => Forward(window, e, window.OnCacheAcquireBegin);
            this.CacheAcquireProgress += (sender, e) => Forward(window, e, window.OnCacheAcquireProgress);
            this.CacheAcquireComplete += (sender, e) => Forward(window, e, window.OnCacheAcquireComplete);
            this.CachePackageBegin += (sender, e) => Forward(window, e, window.OnCachePackageBegin);
            this.CacheComplete += (sender, e) => Forward(window, e, window.OnCacheComplete);
            this.ExecuteBegin += (sender, e) => Forward(window, e, window.OnExecuteBegin);
            this.ExecutePackageBegin += (sender, e) => Forward(window, e, window.OnExecutePackageBegin);
            this.ExecuteProgress += (sender, e) => Forward(window, e, window.OnExecuteProgress);
            this.ExecuteMsiMessage += (sender, e) => Forward(window, e, window.OnExecuteMsiMessage);
            this.ExecuteComplete += (sender, e) => Forward(window, e, window.OnExecuteComplete);
            this.Progress += (sender, e) => Forward(window, e, window.OnProgress);
            this.Error += (sender, e) => Forward(window, e, window.OnError);
            this.ApplyComplete += (sender, e) =>
            {
                status = e.Status;
                Forward(window, e, window.OnApplyComplete);
            };

            DispatcherFrame frame = new DispatcherFrame();
            window.Closed += (sender, e) => frame.Continue = false;

            window.OnStartup(new WPFBootstrapperEventArgs<StartupEventArgs>(new StartupEventArgs()));
            window.ShowWindow();
            Dispatcher.PushFrame(frame);
            this.Engine.Quit(status);
        }

        /// <summary>
        /// Engine events come on the engine's thread; the handler runs on the window's thread and
        /// the engine waits for it, so a result it sets reaches the engine.
        /// </summary>
        private static void Forward<T>(BaseBAWindow window, T arguments, Action<WPFBootstrapperEventArgs<T>> handler) where T : EventArgs
        {
            window.Dispatcher.Invoke(() => handler(new WPFBootstrapperEventArgs<T>(arguments)));
        }
    }
}
