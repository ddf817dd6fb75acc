/*
 * Plain data holder for one fragment: its package key, display name, icon path and two flags.
 */
using System;

namespace form.zaltavex.multiinstaller.testUI
{
    public class IWFragment
    {
        public String Id{get;set;}
        public String DisplayName { get; set; }
        public String Icon { get; set; }
        public bool IsSelected { get; set; }
        public bool IsEnabled { get; set; }
    }
}
