namespace DaltaNor.Licensing
{
    /// <summary>
    /// The licence library's wrapper. RefreshStatus answers "FullNonExpiring", "TimeLimited" or
    /// "Unlicensed", and puts the serial number or days remaining into its argument.
    /// </summary>
    public interface ILicenseManager
    {
        bool RequiresLicensing();
        bool Initialize(string storageDir, string licenseDir);
        bool Refresh();
        string RefreshStatus(ref string status);
        bool Activate(int licenseId, string password, string email);
        bool Register(int licenseId, string password, string deviceSN, string company, string email);
        bool Deactivate();
    }
}
