/*
 * Declares what the shared code needs from each platform. Device, network, viewer and licence work
 * is done through synchronous calls. Cloud files, user records and group membership go through
 * Task-returning calls, and most of these answer with a string. Every async call takes licenseId
 * and password first. The cloud-file calls also end with a fileType byte that holds a
 * CloudFileType value.
 */
using System.IO;
using System.Threading.Tasks;

namespace DaltaNor.DependencyObjects
{
    /// <summary>
    /// Platform services: device identity, network state, the PDF viewer, web downloads and the
    /// vendor's licence and cloud servers. fileType 1 is a device configuration, 2 a cal check.
    /// </summary>
    public interface INativeServices
    {
        void Shutdown();
        string GetDeviceSN();
        bool GetIsConnected();
        bool FillNetwork();
        void LaunchPDFViewer(string path);
        void DisableIdleTimer(bool disable);
        /// <summary>
        /// contentLength is a ref string, so the caller must pass a variable and read it after the
        /// call for any length the implementation wrote.
        /// </summary>
        Stream OpenWebStream(string url, ref string contentLength);
        string GetAppVersion();
        string GetDDLibraryVersion();
        /// <summary>
        /// Answers a byte, so any count it reports lies between 0 and 255.
        /// </summary>
        byte GetDDLibraryRemaining(string licenseId, string password);
        bool DownloadDDLibraryApp();
        string RegisterApp(string deviceSN, string email, string purchaseId);
        string TransferApp(string deviceSN, string licenseId, string purchaseId);

        Task<string> GetUserAsync(string licenseId, string password);
        Task<string> GetUserByIDAsync(string licenseId, string password, string userLicenseId);
        /// <summary>
        /// Pass a CloudFileType cast to byte for fileType: 1 for configRecord, 2 for
        /// calCheckRecord.
        /// </summary>
        Task<string> GetCloudFileListAsync(string licenseId, string password, string ownerLicenseId, byte fileType);
        Task<string> GetGroupMembersAsync(string licenseId, string password);
        /// <summary>
        /// Answers a bool rather than a string, as SendCloudFileAsync also does.
        /// </summary>
        Task<bool> GetCloudFileAsync(string licenseId, string password, string localBasePath, string recordId, string ext, byte fileType);
        Task<string> AddCloudFileAsync(string licenseId, string password, string tag, string model, string deviceId, string fileName, string notes, string date, string asFound, string signature, byte fileType);
        Task<bool> SendCloudFileAsync(string licenseId, string password, string localFile, string recordId, byte fileType);
        Task<string> DeleteCloudFileAsync(string licenseId, string password, string recordId, string ext, byte fileType);
        Task<string> DeleteCloudRecordAsync(string licenseId, string password, string recordId, byte fileType);

        Task<string> UpdateEmail(string licenseId, string password, string email);
        Task<string> GroupInfo(string licenseId, string password, string adminEmail, string groupId);
        Task<string> GroupAdminInfo(string licenseId, string password, string groupId);
        Task<string> GetPendingJoinRequests(string licenseId, string password);
        Task<string> InviteMembership(string licenseId, string password, string email);
        Task<string> RequestGroupMembership(string licenseId, string password, string email, string groupName, string join);
        Task<string> AcceptMembership(string licenseId, string password, string groupId, string accept);
        Task<string> LeaveGroup(string licenseId, string password);
        /// <summary>
        /// enabled is a bool here, while AcceptMembership, AcceptUser and RequestGroupMembership
        /// take accept or join as strings.
        /// </summary>
        Task<string> GroupLoginState(string licenseId, string password, string userLicenseId, bool enabled);
        Task<string> AcceptUser(string licenseId, string password, string userLicenseId, string accept);
        Task<string> DeleteUser(string licenseId, string password, string userLicenseId);
    }
}
