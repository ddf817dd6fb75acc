// Stand-in of the Burn engine, which is a Windows program: it keeps the bundle's variables in
// memory and the lines logged to it, so that the bootstrapper's non-UI code runs here. What this
// project does not call throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
    public class BurnEngine : IBootstrapperEngine
    {
        const int S_OK = 0;
        const int E_NOTFOUND = unchecked((int)0x80070490);
        const int E_MOREDATA = unchecked((int)0x800700EA);

        /// <summary>
        /// Each variable type has its own dictionary in this stub, so one name can hold a string, a
        /// number and a version at the same time, while Burn keeps one typed value per variable.
        /// </summary>
        public readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
        public readonly Dictionary<string, long> Numbers = new Dictionary<string, long>();
        public readonly Dictionary<string, long> Versions = new Dictionary<string, long>();
        public readonly List<string> LogLines = new List<string>();

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            return this.Numbers.TryGetValue(wzVariable, out pllValue) ? S_OK : E_NOTFOUND;
        }

        /// <summary>
        /// A null buffer, or one of pcchValue characters that cannot hold the value and its
        /// terminating null, gets E_MOREDATA and the length needed.
        /// </summary>
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            string value;
            if (!this.Strings.TryGetValue(wzVariable, out value))
            {
                return E_NOTFOUND;
            }
            if (IntPtr.Zero == wzValue || pcchValue <= value.Length)
            {
                pcchValue = value.Length + 1;
                return E_MOREDATA;
            }
            Marshal.Copy((value + "\0").ToCharArray(), 0, wzValue, value.Length + 1);
            pcchValue = value.Length;
            return S_OK;
        }

        public int GetVariableVersion(string wzVariable, out long pqwValue)
        {
            return this.Versions.TryGetValue(wzVariable, out pqwValue) ? S_OK : E_NOTFOUND;
        }

        public void SetVariableNumeric(string wzVariable, long llValue)
        {
            this.Numbers[wzVariable] = llValue;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            this.Strings[wzVariable] = Marshal.PtrToStringUni(wzValue);
        }

        public void SetVariableVersion(string wzVariable, long qwValue)
        {
            this.Versions[wzVariable] = qwValue;
        }

        /// <summary>
        /// Replaces each [Name] with the string or numeric variable of that name; an unknown one
        /// becomes empty.
        /// </summary>
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            // Only brackets around word characters are replaced, from strings first and then
            // numbers; unlike Burn, version variables are not substituted here and escapes such as
            // [\[] stay as written.
            string formatted = Regex.Replace(wzIn, @"\[(\w+)\]", match =>
            {
                string name = match.Groups[1].Value;
                string value;
                long number;
                if (this.Strings.TryGetValue(name, out value))
                {
                    return value;
                }
                return this.Numbers.TryGetValue(name, out number) ? number.ToString() : "";
            });
            wzOut.Clear().Append(formatted);
            // The incoming pcchOut is never read, so a buffer that is too short never gets
            // E_MOREDATA, as it would from Burn.
            pcchOut = formatted.Length;
            return S_OK;
        }

        public void Log(LogLevel level, string wzMessage)
        {
            this.LogLines.Add(String.Format("{0}: {1}", level, wzMessage));
        }

        public void GetPackageCount(out int pcPackages) { throw new NotSupportedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotSupportedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotSupportedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotSupportedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotSupportedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotSupportedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotSupportedException(); }
        public void CloseSplashScreen() { throw new NotSupportedException(); }
        public void Detect(IntPtr hwndParent) { throw new NotSupportedException(); }
        public void Plan(LaunchAction action) { throw new NotSupportedException(); }
        public int Elevate(IntPtr hwndParent) { throw new NotSupportedException(); }
        public void Apply(IntPtr hwndParent) { throw new NotSupportedException(); }
        public void Quit(int dwExitCode) { throw new NotSupportedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotSupportedException(); }
    }
}
