using System.IO;
using Com.Garravan.Client.Interop.Jni.Plusnative;
using Com.Garravan.Client.Interop.Jni.Plusnative.Pointers;
using DaltaNor.Licensing;

namespace DaltaNor.Host
{
    /// <summary>
    /// The app's licence over the PLUSNative licence library: an API context, the licence file in
    /// the app's storage and its alias in the licence folder App hands in. Every failure the
    /// library answers means false or "Unlicensed".
    /// </summary>
    public class LicenseManager : ILicenseManager
    {
        const int Flags = SK_FlagsConstants.SkFlagsNone;
        /// <summary>
        /// The product as the licence server knows it; the envelope is the product's key, which
        /// the vendor issues and this build does not carry.
        /// </summary>
        const int ProductId = 0, ProductOptionId = 0;
        const string Envelope = "";
        const string LicenseNode = "/SoftwareKey/PrivateData/License";

        SK_ApiContext _context;
        string _licenseFile;

        static bool Ok(SK_ResultCode result) => result == SK_ResultCode.SkErrorNone;

        public bool RequiresLicensing() => true;

        public bool Initialize(string storageDir, string licenseDir)
        {
            _context = new SK_ApiContext();
            _licenseFile = Path.Combine(storageDir, "files", "LicenseFile.lfx");
            if (!Ok(PLUSNative.SK_ApiContextInitialize(Flags, false, ProductId, ProductOptionId, Version.Plugin.CrossVersion.Current.Version, Envelope, _context)))
            {
                _context = null;
                return false;
            }
            return Ok(PLUSNative.SK_PLUS_LicenseAliasAdd(_context, Flags, Path.Combine(licenseDir, "LicenseAlias.lfx")));
        }

        public bool Refresh() => _context != null && Ok(PLUSNative.SK_PLUS_LicenseFileLoad(_context, Flags, _licenseFile));

        public string RefreshStatus(ref string status)
        {
            var license = SK_XmlDoc.Empty();
            var licenseId = new SK_IntPointer();
            var endDate = new SK_StringPointer();
            var days = new SK_IntPointer();
            if (_context == null || !Ok(PLUSNative.SK_PLUS_LicenseGetXmlDocument(_context, Flags, license))
                || !Ok(PLUSNative.SK_XmlNodeGetValueInt(Flags, license, LicenseNode + "/LicenseID", licenseId)))
            {
                status = "Not Currently Licensed";
                return "Unlicensed";
            }
            if (!Ok(PLUSNative.SK_XmlNodeGetValueDateTimeString(Flags, license, LicenseNode + "/EffectiveEndDate", endDate)))
            {
                status = "Serial Number: " + licenseId.Value;
                return "FullNonExpiring";
            }
            if (!Ok(PLUSNative.SK_DateTimeDaysRemaining(Flags, endDate.Value, days)) || days.Value <= 0)
            {
                status = "0 days remaining";
                return "Unlicensed";
            }
            status = days.Value + " days remaining";
            return "TimeLimited";
        }

        /// <summary>
        /// Online activation: the server answers the activation request with the licence, which is
        /// loaded and saved as the licence file.
        /// </summary>
        public bool Activate(int licenseId, string password, string email)
        {
            var request = SK_XmlDoc.Empty();
            var response = SK_XmlDoc.Empty();
            var license = SK_XmlDoc.Empty();
            return _context != null
                && Ok(PLUSNative.SK_SOLO_ActivateInstallationGetRequest(_context, Flags, licenseId, password, email, ProductId, ProductOptionId, false,
                    Version.Plugin.CrossVersion.Current.Version, "", request, new SK_StringPointer()))
                && CallWebService(SK_FlagsConstants.SkConstWebserviceActivateinstallationUrl, request, response)
                && Ok(PLUSNative.SK_XmlNodeGetDocument(Flags, response, "/ActivateInstallationLicenseFile" + LicenseNode, license))
                && Ok(PLUSNative.SK_PLUS_LicenseLoad(_context, Flags, license))
                && Ok(PLUSNative.SK_PLUS_LicenseFileSave(_context, Flags, _licenseFile, license));
        }

        /// <summary>
        /// The binding carries no registration service of its own: the installation of the licence
        /// ID is confirmed with the server's installation check.
        /// </summary>
        public bool Register(int licenseId, string password, string deviceSN, string company, string email)
        {
            var request = SK_XmlDoc.Empty();
            return InstallationId(out string installationId)
                && Ok(PLUSNative.SK_SOLO_CheckInstallationStatusGetRequest(_context, Flags, installationId, request, new SK_StringPointer()))
                && CallWebService(SK_FlagsConstants.SkConstWebserviceCheckinstallationUrl, request, SK_XmlDoc.Empty());
        }

        /// <summary>
        /// Checks the installation in with the server and removes the licence file.
        /// </summary>
        public bool Deactivate()
        {
            var request = SK_XmlDoc.Empty();
            return InstallationId(out string installationId)
                && Ok(PLUSNative.SK_SOLO_DeactivateInstallationGetRequest(_context, Flags, installationId, request, new SK_StringPointer()))
                && CallWebService(SK_FlagsConstants.SkConstWebserviceDeactivateinstallationUrl, request, SK_XmlDoc.Empty())
                && Ok(PLUSNative.SK_FileDelete(Flags, _licenseFile));
        }

        /// <summary>
        /// The installation ID of the loaded licence.
        /// </summary>
        bool InstallationId(out string installationId)
        {
            var license = SK_XmlDoc.Empty();
            var value = new SK_StringPointer();
            bool ok = _context != null
                && Ok(PLUSNative.SK_PLUS_LicenseGetXmlDocument(_context, Flags, license))
                && Ok(PLUSNative.SK_XmlNodeGetValueString(Flags, license, LicenseNode + "/InstallationID", false, value));
            installationId = value.Value;
            return ok;
        }

        /// <summary>
        /// The call and the server's own result code must both succeed.
        /// </summary>
        bool CallWebService(string url, SK_XmlDoc request, SK_XmlDoc response)
        {
            var result = new SK_IntPointer();
            return Ok(PLUSNative.SK_CallXmlWebService(_context, Flags, url, request, response, result, new SK_IntPointer())) && result.Value == 0;
        }
    }
}
