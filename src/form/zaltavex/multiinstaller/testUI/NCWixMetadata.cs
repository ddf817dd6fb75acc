/*
 * Reads the bootstrapper application data XML into a bundle object whose packages are keyed by
 * package id, so the test UI can look them up. NCWiXMetadata finds the data file next to the
 * executing assembly and hands it to Load. Load deserializes the first bundle properties element
 * and every package properties element with XmlSerializer, then swaps the result into Bundle. The
 * constructor starts Bundle empty, so GetPackageById finds nothing until a Load succeeds. Loading
 * errors are reported through the bootstrapper passed in, if there is one, and leave the previous
 * Bundle unchanged.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using WixWPF;


namespace form.zaltavex.multiinstaller.testUI
{
    /// <summary>
    /// All attributes are kept as raw strings, so callers must parse sizes, flags and versions
    /// themselves.
    /// </summary>
    [Serializable]
    [XmlRoot("WixPackageProperties")]
    public class NCWixPackage
    {
        [XmlAttribute("Package")]
        public string Package { get; set; }

        [XmlAttribute("Vital")]
        public string Vital { get; set; }

        [XmlAttribute("DisplayName")]
        public string DisplayName { get; set; }

        [XmlAttribute("DownloadSize")]
        public string DownloadSize { get; set; }

        [XmlAttribute("PackageSize")]
        public string PackageSize { get; set; }

        [XmlAttribute("InstalledSize")]
        public string InstalledSize { get; set; }

        [XmlAttribute("PackageType")]
        public string PackageType { get; set; }

        [XmlAttribute("Permanent")]
        public string Permanent { get; set; }

        [XmlAttribute("LogPathVariable")]
        public string LogPathVariable { get; set; }

        [XmlAttribute("RollbackLogPathVariable")]
        public string RollbackLogPathVariable { get; set; }

        [XmlAttribute("Compressed")]
        public string Compressed { get; set; }

        [XmlAttribute("DisplayInternalUI")]
        public string DisplayInternalUI { get; set; }

        [XmlAttribute("ProductCode")]
        public string ProductCode { get; set; }

        [XmlAttribute("UpgradeCode")]
        public string UpgradeCode { get; set; }

        [XmlAttribute("Version")]
        public string Version { get; set; }

        [XmlAttribute("Cache")]
        public string Cache { get; set; }
    }

    [Serializable]
    [XmlRoot("WixBundleProperties")]
    public class NCWixBundle
    {
        public NCWixBundle()
        {
            Packages = new Dictionary<string, NCWixPackage>();
        }

        [XmlAttribute("DisplayName")]
        public string Name { get; set; }

        [XmlAttribute("LogPathVariable")]
        public string LogPathVariable { get; set; }

        [XmlAttribute("Compressed")]
        public string Compressed { get; set; }

        [XmlAttribute("Id")]
        public string Id { get; set; }

        [XmlAttribute("UpgradeCode")]
        public string UpgradeCode { get; set; }

        [XmlAttribute("PerMachine")]
        public string PerMachine { get; set; }

        /// <summary>
        /// Not read from XML; Load fills it from the separate package elements after the bundle
        /// attributes are deserialized.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, NCWixPackage> Packages { get; set; }
    }

    public class NCWiXMetadata
    {
        const string WixMetadataXmlFile = "BootstrapperApplicationData.xml";
        const string WixBundlePropertiesElement = "WixBundleProperties";
        const string WixPackagePropertiesElement = "WixPackageProperties";

        public NCWixBundle Bundle { get; private set; }

        /// <summary>
        /// Both element lookups and both serializers use this namespace, so elements outside it are
        /// not found.
        /// </summary>
        XNamespace xmlns = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";

        public NCWiXMetadata()
        {
            Bundle = new NCWixBundle();
        }

        /// <summary>
        /// Resolves a file name against the folder of the executing assembly. It returns the full
        /// path only when that file exists, and an empty string otherwise.
        /// </summary>
        public string GetCurrentAssemblyPath(string file)
        {
            string exeLocation = Assembly.GetExecutingAssembly().Location;

            if (!string.IsNullOrEmpty(exeLocation))
            {
                string directory = System.IO.Path.GetDirectoryName(exeLocation);

                if (!string.IsNullOrEmpty(directory))
                {
                    string xmlFile = System.IO.Path.Combine(directory, file);
                    if (System.IO.File.Exists(xmlFile))
                    {
                        return xmlFile;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Same lookup as GetCurrentAssemblyPath, fixed to the bundle data file. A missing file
        /// gives false without calling Load or logging anything.
        /// </summary>
        public bool LoadCurrentAssembly(WPFBootstrapper boostrapper)
        {
            string exeLocation = Assembly.GetExecutingAssembly().Location;

            if (!string.IsNullOrEmpty(exeLocation))
            {
                string directory = System.IO.Path.GetDirectoryName(exeLocation);

                if (!string.IsNullOrEmpty(directory))
                {
                    string xmlFile = System.IO.Path.Combine(directory, WixMetadataXmlFile);
                    if (System.IO.File.Exists(xmlFile))
                    {
                        return Load(xmlFile, boostrapper);
                    }
                }
            }

            return false;
        }

        public bool Load(string path, WPFBootstrapper boostrapper)
        {
            try
            {
                XElement contents = XElement.Load(path);
                // If no bundle element exists, element is null, and the CreateReader call below
                // throws into the catch, so Load returns false.
                XElement element = contents.Descendants(xmlns + WixBundlePropertiesElement).FirstOrDefault();

                XmlSerializer serializer = new XmlSerializer(typeof(NCWixBundle), xmlns.NamespaceName);
                NCWixBundle bundle = (NCWixBundle)serializer.Deserialize(element.CreateReader());

                XmlSerializer packageSerializer = new XmlSerializer(typeof(NCWixPackage), xmlns.NamespaceName);
                foreach (XElement pElement in contents.Descendants(xmlns + WixPackagePropertiesElement))
                {
                    NCWixPackage p = (NCWixPackage)packageSerializer.Deserialize(pElement.CreateReader());
                    // Packages without a Package attribute are dropped rather than keyed by an
                    // empty string.
                    if (!string.IsNullOrEmpty(p.Package))
                    {
                        // Dictionary.Add throws on a repeated package id, which fails the whole
                        // load through the catch.
                        bundle.Packages.Add(p.Package, p);
                    }
                }

                // Bundle is only replaced after every package has been read, so a failed load
                // never leaves a half-filled bundle visible.
                Bundle = bundle;
                return true;
            }
            catch (Exception e)
            {
                if (boostrapper != null)
                {
                    boostrapper.LogError(e);
                }

                return false;
            }
        }

        /// <summary>
        /// Returns null for unknown ids. A null packageId makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public NCWixPackage GetPackageById(string packageId)
        {
            if ((Bundle != null) && (Bundle.Packages != null))
            {
                if (Bundle.Packages.ContainsKey(packageId)) { return Bundle.Packages[packageId]; }
            }

            return null;
        }
    }
}
