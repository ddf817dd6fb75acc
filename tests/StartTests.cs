/*
 * Tests that the assembly's registration works: BootstrapperCore's factory builds the
 * WPFBootstrapper named by the assembly attribute and binds it to the engine it is given, and the
 * StartupWindow attribute names MainWindow. The window type is read from the compiled metadata
 * rather than by reflecting over the attribute.
 */
using System.IO;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Burn;
using form.zaltavex.multiinstaller.testUI;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using WixWPF;
using Xunit;

namespace quanovel.Tests
{
    public class StartTests
    {
        [Fact]
        public void BurnCreatesTheRegisteredBootstrapperAndItsStartupWindow()
        {
            var engine = new BurnEngine();
            // The value is stored with its brackets, and StringVariables reads it back
            // unformatted, which shows that bootstrapper.Engine uses the engine handed to Create.
            engine.Strings["InstallFolder"] = @"[ProgramFilesFolder]Suite";
            var command = new Command();

            var bootstrapper = Assert.IsType<WPFBootstrapper>(new BootstrapperApplicationFactory().Create(engine, ref command));

            Assert.Equal(@"[ProgramFilesFolder]Suite", bootstrapper.Engine.StringVariables["InstallFolder"]);
            Assert.Equal("form.zaltavex.multiinstaller.testUI.MainWindow", StartupWindowTypeName());
        }

        /// <summary>
        /// Mono cannot load MainWindow, whose base class is WPF's, so the type that the
        /// StartupWindow attribute names is read as the metadata stores it.
        /// </summary>
        static string StartupWindowTypeName()
        {
            using (var pe = new PEReader(File.OpenRead(typeof(InstallerInfo).Assembly.Location)))
            {
                var reader = pe.GetMetadataReader();
                foreach (var handle in reader.GetAssemblyDefinition().GetCustomAttributes())
                {
                    var attribute = reader.GetCustomAttribute(handle);
                    // The attribute class is defined in the WixWPF assembly, so its constructor is
                    // a member reference whose parent is a type reference.
                    var constructor = reader.GetMemberReference((MemberReferenceHandle)attribute.Constructor);
                    if (reader.GetString(reader.GetTypeReference((TypeReferenceHandle)constructor.Parent).Name) == "StartupWindowAttribute")
                    {
                        var value = reader.GetBlobReader(attribute.Value);
                        // A custom attribute value starts with a two-byte prolog, and the Type
                        // argument follows as a serialized type-name string.
                        value.ReadUInt16();
                        return value.ReadSerializedString();
                    }
                }
                // If no attribute of that name is found the result is null, which makes the Equal
                // check above fail.
                return null;
            }
        }
    }
}
