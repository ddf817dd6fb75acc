/*
 * Holds a titled, described list of selectable fragments for one category and keeps it in step
 * with the engine's package states. LoadMetadata walks the bundle's packages and keeps only those
 * whose key starts with "IW". It reads each package's category from the engine string variable
 * "Category_<key>", with "Core" as the default. A fragment is added only when that category
 * matches and an "Icon_<key>" variable exists. UpdateFragmentsState later disables the fragments
 * whose package is already present.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

using WixWPF;


namespace form.zaltavex.multiinstaller.testUI
{
    public class FragmentsInfo : BaseBAObject
    {
        private string _title = "";

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertiesChanged("Title");
                }
            }
        }

        private string _info = "";

        public string Info
        {
            get
            {
                return _info;
            }
            set
            {
                if (_info != value)
                {
                    _info = value;
                    OnPropertiesChanged("Info");
                }
            }
        }

        ObservableCollection<IWFragment> fragments = new ObservableCollection<IWFragment>();
        public ObservableCollection<IWFragment> Fragments
        {
            get { return fragments; }
            set
            {
                if (value != fragments)
                {
                    fragments = value;
                    OnPropertyChanged("Fragments");
                }
            }
        }

        /// <summary>
        /// Appends without clearing Fragments, so a second call for the same category adds
        /// duplicate entries.
        /// </summary>
        public void LoadMetadata(WPFBootstrapper boostrapper, NCWiXMetadata metadata, String category)
        {
            foreach (var pkg in metadata.Bundle.Packages)
            {
                if (pkg.Key.StartsWith("IW")==false)
                {
                    continue;
                }
                // Example: with no "Category_IWTools" variable, IWTools counts as "Core" and is
                // listed only when category is "Core".
                var cat = "Core";
                if (boostrapper.Engine.StringVariables.Contains("Category_" + pkg.Key))
                {
                    cat = boostrapper.Engine.StringVariables["Category_" + pkg.Key];
                }
                if (cat != category)
                {
                    continue;
                }

                // A package that matches the category but has no icon variable is skipped
                // entirely.
                if (boostrapper.Engine.StringVariables.Contains("Icon_"+pkg.Key))
                {
                    var icon = boostrapper.Engine.StringVariables["Icon_" + pkg.Key];
                    // New fragments start selected and enabled, and the icon name is resolved to a
                    // path through the metadata.
                    Fragments.Add(new IWFragment() { Id = pkg.Key, DisplayName = pkg.Value.DisplayName, Icon = metadata.GetCurrentAssemblyPath(icon), IsSelected = true,IsEnabled=true});
                }

            }
        }

        public void UpdateFragmentsState(Dictionary<String, PackageState> _packageStates)
        {
            foreach(var fragment in Fragments)
            {
                if (_packageStates.ContainsKey(fragment.Id))
                {
                    // Present gives false and any other state gives true. Fragments whose Id is
                    // missing from the dictionary keep their current IsEnabled.
                    fragment.IsEnabled = (_packageStates[fragment.Id] != PackageState.Present);
                }
            }
        }
    }
}
