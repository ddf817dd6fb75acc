/*
 * Tests that NCWiXMetadata reads the bundle's data file and that the installer's component lists
 * are built from its packages, with the in-memory BurnEngine in place of Burn. Each test gets a
 * fresh engine and a bootstrapper made by BootstrapperCore's factory from the host configuration,
 * so any variable a test sets is what the code under test reads. LoadBundle has to run before the
 * metadata is used: it writes the data file, loads it and deletes it again, so every test starts
 * from the same four packages.
 */
using System.Collections.Generic;
using System.IO;
using Burn;
using form.zaltavex.multiinstaller.testUI;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixWPF;
using Xunit;

namespace quanovel.Tests
{
    public class BundleDataTests
    {
        /// <summary>
        /// A bundle and four packages; the tests expect the bundle's DisplayName as Bundle.Name and
        /// each package found by its Package attribute.
        /// </summary>
        const string Bundle = @"<BootstrapperApplicationData xmlns=""http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData"">
  <WixBundleProperties DisplayName=""Suite"" Id=""{D2A1B3C4-0000-0000-0000-000000000001}"" PerMachine=""yes"" />
  <WixPackageProperties Package=""NetFx"" DisplayName="".NET Framework"" />
  <WixPackageProperties Package=""IWCore"" DisplayName=""Core files"" />
  <WixPackageProperties Package=""IWTools"" DisplayName=""Tools"" />
  <WixPackageProperties Package=""IWDocs"" DisplayName=""Documents"" />
</BootstrapperApplicationData>";

        readonly BurnEngine engine = new BurnEngine();
        readonly WPFBootstrapper bootstrapper;

        public BundleDataTests()
        {
            var command = new Command();
            // Create is handed the engine, so bootstrapper.Engine wraps it and whatever the code
            // logs through the bootstrapper ends up in engine.LogLines.
            this.bootstrapper = (WPFBootstrapper)new BootstrapperApplicationFactory().Create(this.engine, ref command);
        }

        /// <summary>
        /// Writes the data file where Burn puts it, next to quanovel.dll, and loads it as
        /// MainWindow.ShowWindow does.
        /// </summary>
        NCWiXMetadata LoadBundle()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(NCWiXMetadata).Assembly.Location), "BootstrapperApplicationData.xml");
            File.WriteAllText(path, Bundle);
            var metadata = new NCWiXMetadata();
            try
            {
                Assert.True(metadata.LoadCurrentAssembly(this.bootstrapper));
            }
            finally
            {
                // Deleting in finally keeps a failed load from leaving the file in place for the
                // next test.
                File.Delete(path);
            }
            return metadata;
        }

        [Fact]
        public void ReadsTheBundleAndItsPackagesFromTheDataFile()
        {
            var metadata = this.LoadBundle();

            Assert.Equal("Suite", metadata.Bundle.Name);
            Assert.Equal("Tools", metadata.GetPackageById("IWTools").DisplayName);
            // An id that is not in the file gives null rather than an exception.
            Assert.Null(metadata.GetPackageById("Missing"));
        }

        /// <summary>
        /// Two broken files: one lists IWCore twice, the other has no WixBundleProperties element
        /// at all.
        /// </summary>
        [Theory]
        [InlineData(@"<BootstrapperApplicationData xmlns=""http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData"">
  <WixBundleProperties DisplayName=""Other"" />
  <WixPackageProperties Package=""IWCore"" />
  <WixPackageProperties Package=""IWCore"" />
</BootstrapperApplicationData>")]
        [InlineData(@"<BootstrapperApplicationData xmlns=""http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData"">
  <WixPackageProperties Package=""IWCore"" />
</BootstrapperApplicationData>")]
        public void ABrokenFileIsLoggedAndKeepsThePreviousBundle(string contents)
        {
            // The good bundle is loaded first, so the test can show that a failed Load leaves it
            // in place.
            var metadata = this.LoadBundle();
            string path = Path.GetTempFileName();
            File.WriteAllText(path, contents);

            bool loaded = metadata.Load(path, this.bootstrapper);
            File.Delete(path);

            Assert.False(loaded);
            // The engine prefixes each line with its level, so an error logged through the
            // bootstrapper appears as a line starting with Error: .
            Assert.Contains(this.engine.LogLines, line => line.StartsWith("Error: "));
            Assert.Equal("Suite", metadata.Bundle.Name);
            // Still the four packages of the first load, NetFx included, so nothing from the
            // broken file replaced them.
            Assert.Equal(4, metadata.Bundle.Packages.Count);
        }

        [Fact]
        public void ComponentListsTakeIWPackagesByCategoryAndIcon()
        {
            // The variables have to be set before loading; their names are Category_ or Icon_
            // followed by the package id. IWCore gets no category, and IWDocs gets neither
            // variable.
            this.engine.Strings["Category_IWTools"] = "Extra";
            this.engine.Strings["Icon_IWCore"] = "core.png";
            this.engine.Strings["Icon_IWTools"] = "tools.png";
            var installer = new InstallerInfo();
            var metadata = this.LoadBundle();

            installer.FragmentsCore.LoadMetadata(this.bootstrapper, metadata, "Core");
            installer.FragmentsExtra.LoadMetadata(this.bootstrapper, metadata, "Extra");

            // Assert.Single fails unless a list holds exactly one fragment: IWCore, which has no
            // Category_ variable, is expected in Core, and NetFx and IWDocs, which has no icon, in
            // neither list.
            var core = Assert.Single(installer.FragmentsCore.Fragments);
            var extra = Assert.Single(installer.FragmentsExtra.Fragments);
            Assert.Equal("IWCore", core.Id);
            Assert.Equal("Tools", extra.DisplayName);
            // A freshly loaded fragment is expected to start selected and enabled.
            Assert.True(extra.IsSelected && extra.IsEnabled);

            var states = new Dictionary<string, PackageState> { { "IWCore", PackageState.Present }, { "IWTools", PackageState.Absent } };
            installer.FragmentsCore.UpdateFragmentsState(states);
            installer.FragmentsExtra.UpdateFragmentsState(states);

            // A package that is already present gets disabled, while an absent one stays enabled.
            Assert.False(core.IsEnabled);
            Assert.True(extra.IsEnabled);
        }
    }
}
