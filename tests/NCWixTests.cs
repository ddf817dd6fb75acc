/*
 * Tests the static helpers that turn Burn error codes into messages and launch actions into
 * display names.
 */
using form.zaltavex.multiinstaller.testUI;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace quanovel.Tests
{
    public class NCWixTests
    {
        [Fact]
        public void NetworkErrorsGetTheNetworkTextAlsoAsHResults()
        {
            const string network = "The network connection failed. Check the connection and try again.";

            // errnoToMessage must give the same text for a Win32 code as for the HRESULT built
            // from it.
            Assert.Equal(network, NCWixError.errnoToMessage(12029));
            Assert.Equal(network, NCWixError.errnoToMessage(NCWixError.HRESULT_FROM_WIN32(12029)));
        }

        [Fact]
        public void Win32CodesMapToFailedHResults()
        {
            // A Win32 code becomes 0x8007 followed by the code in the low 16 bits: 12029 is
            // 0x2EFD, giving 0x80072EFD. Zero stays zero, and a value that is already negative
            // passes through unchanged.
            Assert.Equal(unchecked((int)0x80072EFD), NCWixError.HRESULT_FROM_WIN32(12029));
            Assert.Equal(0, NCWixError.HRESULT_FROM_WIN32(0));
            Assert.Equal(unchecked((int)0x80004005), NCWixError.HRESULT_FROM_WIN32(unchecked((int)0x80004005)));
        }

        [Fact]
        public void ActionsHaveNamesAndOthersFallBackToAction()
        {
            Assert.Equal("Repair", NCWixLocalization.ToString(LaunchAction.Repair));
            // A LaunchAction without a name of its own falls back to the generic Action.
            Assert.Equal("Action", NCWixLocalization.ToString(LaunchAction.UpdateReplaceEmbedded));
        }
    }
}
