/*
 * Turns Win32 error numbers and HRESULTs into messages for the user. errnoToMessage first compares
 * the low 16 bits with inclusive ranges that map to a resource string. If none matches, it takes
 * the system message for the number and fills the "%1", "%2" placeholders with arguments stored
 * earlier through setErrorArgs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Properties = quanovel.Properties;

namespace form.zaltavex.multiinstaller.testUI
{
    class NCWixError
    {
        public static int NCWE_INVALID_ARCHITECTURE = HRESULT_FROM_WIN32(216);

        public static int HRESULT_FROM_WIN32(int num)
        {
            // Example: 216 becomes 0x80070000 | 216 = 0x800700D8. Zero or a negative value is
            // returned unchanged.
            return num > 0 ? unchecked((int)0x80070000 | (num & 0xFFFF)) : num;
        }

        static Dictionary<int, String[]> _errorArgs = new Dictionary<int, String[]>();

        public static string errnoToMessage(int errno) {
            foreach(var item in KnownErrors)
            {
                // Masking with 0xFFFF lets a raw code and its HRESULT form fall in the same range.
                // For example, 0x80072EFD masks to 12029, which lies inside 12001–12043. The first
                // matching range wins.
                var errCode = errno & 0xFFFF;
                if (item.Key.Key <= errCode && errCode <= item.Key.Value)
                {
                    return item.Value();
                }
            }
            var msg = new Win32Exception(errno).Message;
            // Arguments are keyed by the full errno, so setErrorArgs must be called with the same
            // form, raw or HRESULT, that is later looked up.
            if (_errorArgs.ContainsKey(errno))
            {
                for (int i = 0; i < _errorArgs[errno].Length; i++)
                {
                    msg = msg.Replace(String.Format("%{0}", (i + 1)), _errorArgs[errno][i]);
                }
            }
            
            return msg ;
        }

        public static void setErrorArgs(int errno,params String[] args)
        {
            // Overwrites any earlier arguments for that number in a static dictionary that every
            // caller shares.
            _errorArgs[errno] = args;
        }

        /// <summary>
        /// Each entry is a lambda, so the resource string is read when the message is built rather
        /// than when the class loads.
        /// </summary>
        static Dictionary<KeyValuePair<int, int>, Func<string>> KnownErrors = new Dictionary<KeyValuePair<int, int>, Func<string>>(){
                {new KeyValuePair<int, int>(12001,12043),()=> Properties.Resources.ErrorNetworkConnection},
                {new KeyValuePair<int, int>(12110,12111),()=> Properties.Resources.ErrorNetworkConnection},
                {new KeyValuePair<int, int>(12130,12138),()=> Properties.Resources.ErrorNetworkConnection},
                {new KeyValuePair<int, int>(12150,12156),()=> Properties.Resources.ErrorNetworkConnection}
                };
    }
}
