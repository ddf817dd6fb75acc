// Stand-in of the WixWPF library, written from what this project calls.
using System;
using System.Windows;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using StartupEventArgs = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.StartupEventArgs;

namespace WixWPF
{
    /// <summary>
    /// Base of the bootstrapper's window. WPFBootstrapper calls its handlers on the window's
    /// thread; each is empty here.
    /// </summary>
    public class BaseBAWindow : Window
    {
        public WPFBootstrapper Bootstrapper { get; set; }

        protected bool IsValid<T>(WPFBootstrapperEventArgs<T> args) where T : EventArgs
        {
            return null != args && null != args.Arguments;
        }

        public virtual void ShowWindow()
        {
            this.Show();
        }

        public virtual void OnStartup(WPFBootstrapperEventArgs<StartupEventArgs> args)
        {
        }

        public virtual void OnDetectBegin(WPFBootstrapperEventArgs<DetectBeginEventArgs> args)
        {
        }

        public virtual void OnDetectRelatedBundle(WPFBootstrapperEventArgs<DetectRelatedBundleEventArgs> args)
        {
        }

        public virtual void OnDetectPackageBegin(WPFBootstrapperEventArgs<DetectPackageBeginEventArgs> args)
        {
        }

        public virtual void OnDetectPackageComplete(WPFBootstrapperEventArgs<DetectPackageCompleteEventArgs> args)
        {
        }

        public virtual void OnDetectComplete(WPFBootstrapperEventArgs<DetectCompleteEventArgs> args)
        {
        }

        public virtual void OnPlanRelatedBundle(WPFBootstrapperEventArgs<PlanRelatedBundleEventArgs> args)
        {
        }

        public virtual void OnPlanComplete(WPFBootstrapperEventArgs<PlanCompleteEventArgs> args)
        {
        }

        public virtual void OnCacheAcquireBegin(WPFBootstrapperEventArgs<CacheAcquireBeginEventArgs> args)
        {
        }

        public virtual void OnCacheAcquireProgress(WPFBootstrapperEventArgs<CacheAcquireProgressEventArgs> args)
        {
        }

        public virtual void OnCacheAcquireComplete(WPFBootstrapperEventArgs<CacheAcquireCompleteEventArgs> args)
        {
        }

        public virtual void OnCachePackageBegin(WPFBootstrapperEventArgs<CachePackageBeginEventArgs> args)
        {
        }

        public virtual void OnCacheComplete(WPFBootstrapperEventArgs<CacheCompleteEventArgs> args)
        {
        }

        public virtual void OnExecuteBegin(WPFBootstrapperEventArgs<ExecuteBeginEventArgs> args)
        {
        }

        public virtual void OnExecutePackageBegin(WPFBootstrapperEventArgs<ExecutePackageBeginEventArgs> args)
        {
        }

        public virtual void OnExecuteProgress(WPFBootstrapperEventArgs<ExecuteProgressEventArgs> args)
        {
        }

        public virtual void OnExecuteMsiMessage(WPFBootstrapperEventArgs<ExecuteMsiMessageEventArgs> args)
        {
        }

        public virtual void OnExecuteComplete(WPFBootstrapperEventArgs<ExecuteCompleteEventArgs> args)
        {
        }

        public virtual void OnProgress(WPFBootstrapperEventArgs<ProgressEventArgs> args)
        {
        }

        public virtual void OnError(WPFBootstrapperEventArgs<ErrorEventArgs> args)
        {
        }

        public virtual void OnApplyComplete(WPFBootstrapperEventArgs<ApplyCompleteEventArgs> args)
        {
        }
    }
}
