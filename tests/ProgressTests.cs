/*
 * Tests the values that InstallerInfo derives from its other properties: the progress texts that
 * follow the planned action, the overall progress value with its change notifications, and the
 * flags for cache acquisition and for install or uninstall. xUnit creates the class again for each
 * test, so every test starts from a new InstallerInfo whose bundle name is Suite.
 */
using System.Collections.Generic;
using form.zaltavex.multiinstaller.testUI;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace quanovel.Tests
{
    public class ProgressTests
    {
        readonly InstallerInfo installer = new InstallerInfo { BundleName = "Suite" };

        [Fact]
        public void APlannedActionFillsTheTextsWithTheBundleName()
        {
            var progress = this.installer.ProgressInfo;

            // Setting PlannedAction on its own refills all six texts and the progress label.
            progress.PlannedAction = LaunchAction.Uninstall;

            Assert.Equal(new[] { "Uninstalling Suite", "Please wait while Suite is uninstalled.", "Suite is uninstalled", "Click Finish to exit.", "Uninstall failed", "Suite could not be uninstalled. Try again or contact your system administrator." },
                new[] { progress.Title, progress.Info, progress.CompleteTitle, progress.CompleteSubtitle, progress.ErrorTitle, progress.ErrorSubtitle });
            Assert.Equal("Uninstalling...", progress.PlanedActionProgress);

            // Setting it again replaces every text; the Modify texts put the bundle name only into
            // Title and Info.
            progress.PlannedAction = LaunchAction.Modify;

            Assert.Equal(new[] { "Modify Suite Status", "Modifying Suite", "Modify completed", "Click finish to exit", "Modify failed", "Modify failed, please try again or contact system administrator" },
                new[] { progress.Title, progress.Info, progress.CompleteTitle, progress.CompleteSubtitle, progress.ErrorTitle, progress.ErrorSubtitle });
            Assert.Equal("Modifying...", progress.PlanedActionProgress);
        }

        [Fact]
        public void OverallProgressIsHalfAcquireAndHalfExecute()
        {
            var changed = new List<string>();
            this.installer.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            this.installer.AcquireProgressValue = 75;
            this.installer.ExecuteProgressValue = 33;

            // For 75 and 33 the expected value is 53 rather than 54; halving each value with the
            // remainder dropped gives 37 + 16.
            Assert.Equal(53, this.installer.OverallCalculatedProgressValue);
            // Each of the two setters is expected to raise a change of the overall value, so there
            // are two notifications.
            Assert.Equal(2, changed.FindAll(name => name == "OverallCalculatedProgressValue").Count);
        }

        [Fact]
        public void CacheAcquireIsEnabledOnlyWithAPackageName()
        {
            Assert.False(this.installer.CacheAcquireEnabled);

            // Setting a name turns CacheAcquireEnabled on, and the getter returns the name with
            // Acquire in front of it.
            this.installer.CachePackageName = "Core files";

            Assert.True(this.installer.CacheAcquireEnabled);
            Assert.Equal("Acquire Core files", this.installer.CachePackageName);
        }

        [Fact]
        public void AnInstalledBundleCanBeUninstalledButNotInstalled()
        {
            // IsInstalled on its own decides both flags.
            this.installer.IsInstalled = true;

            Assert.False(this.installer.CanInstall);
            Assert.True(this.installer.CanUninstall);
        }
    }
}
