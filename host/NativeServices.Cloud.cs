/*
 * Gives each cloud operation of NativeServices a Task-returning form by running the matching
 * CloudServer call at once and wrapping its result with Task.FromResult. The work is done on the
 * caller's thread before the task is returned, so awaiting never waits, and an exception from
 * CloudServer is thrown straight from the call rather than stored in the task. Each method takes
 * the licence ID and password first and passes its arguments on unchanged and in the same order.
 */
using System.Threading.Tasks;
using DaltaNor.Stubs.Cloud;

namespace DaltaNor.Host
{
    /// <summary>
    /// The vendor's cloud account server, replaced by CloudServer over a local folder.
    /// </summary>
    public partial class NativeServices
    {
        /// <summary>
        /// There is no await point: a slow CloudServer lookup blocks the calling thread, including
        /// the UI thread when called from it.
        /// </summary>
        public Task<string> GetUserAsync(string licenseId, string password) => Task.FromResult(CloudServer.GetUser(licenseId, password));
        public Task<string> GetUserByIDAsync(string licenseId, string password, string userLicenseId) => Task.FromResult(CloudServer.GetUserByID(licenseId, password, userLicenseId));
        public Task<string> GetCloudFileListAsync(string licenseId, string password, string ownerLicenseId, byte fileType) => Task.FromResult(CloudServer.GetFileList(licenseId, password, ownerLicenseId, fileType));
        public Task<string> GetGroupMembersAsync(string licenseId, string password) => Task.FromResult(CloudServer.GetGroupMembers(licenseId, password));
        /// <summary>
        /// Unlike most calls here, the result is a bool rather than a string.
        /// </summary>
        public Task<bool> GetCloudFileAsync(string licenseId, string password, string localBasePath, string recordId, string ext, byte fileType) => Task.FromResult(CloudServer.GetFile(licenseId, password, localBasePath, recordId, ext, fileType));
        /// <summary>
        /// Eleven arguments, ten of them strings, are forwarded by position: a swapped pair still
        /// compiles, so the order must match CloudServer.AddFile exactly.
        /// </summary>
        public Task<string> AddCloudFileAsync(string licenseId, string password, string tag, string model, string deviceId, string fileName, string notes, string date, string asFound, string signature, byte fileType) => Task.FromResult(CloudServer.AddFile(licenseId, password, tag, model, deviceId, fileName, notes, date, asFound, signature, fileType));
        public Task<bool> SendCloudFileAsync(string licenseId, string password, string localFile, string recordId, byte fileType) => Task.FromResult(CloudServer.SendFile(licenseId, password, localFile, recordId, fileType));
        public Task<string> DeleteCloudFileAsync(string licenseId, string password, string recordId, string ext, byte fileType) => Task.FromResult(CloudServer.DeleteFile(licenseId, password, recordId, ext, fileType));
        public Task<string> DeleteCloudRecordAsync(string licenseId, string password, string recordId, byte fileType) => Task.FromResult(CloudServer.DeleteRecord(licenseId, password, recordId, fileType));
        /// <summary>
        /// From here on the names drop the Async suffix, yet each still returns an already
        /// completed Task.
        /// </summary>
        public Task<string> UpdateEmail(string licenseId, string password, string email) => Task.FromResult(CloudServer.UpdateEmail(licenseId, password, email));
        public Task<string> GroupInfo(string licenseId, string password, string adminEmail, string groupId) => Task.FromResult(CloudServer.GroupInfo(licenseId, password, adminEmail, groupId));
        public Task<string> GroupAdminInfo(string licenseId, string password, string groupId) => Task.FromResult(CloudServer.GroupAdminInfo(licenseId, password, groupId));
        public Task<string> GetPendingJoinRequests(string licenseId, string password) => Task.FromResult(CloudServer.GetPendingJoinRequests(licenseId, password));
        public Task<string> InviteMembership(string licenseId, string password, string email) => Task.FromResult(CloudServer.InviteMembership(licenseId, password, email));
        public Task<string> RequestGroupMembership(string licenseId, string password, string email, string groupName, string join) => Task.FromResult(CloudServer.RequestGroupMembership(licenseId, password, email, groupName, join));
        public Task<string> AcceptMembership(string licenseId, string password, string groupId, string accept) => Task.FromResult(CloudServer.AcceptMembership(licenseId, password, groupId, accept));
        public Task<string> LeaveGroup(string licenseId, string password) => Task.FromResult(CloudServer.LeaveGroup(licenseId, password));
        /// <summary>
        /// enabled is passed through as a bool, while AcceptMembership, AcceptUser and
        /// RequestGroupMembership take accept or join as strings.
        /// </summary>
        public Task<string> GroupLoginState(string licenseId, string password, string userLicenseId, bool enabled) => Task.FromResult(CloudServer.GroupLoginState(licenseId, password, userLicenseId, enabled));
        public Task<string> AcceptUser(string licenseId, string password, string userLicenseId, string accept) => Task.FromResult(CloudServer.AcceptUser(licenseId, password, userLicenseId, accept));
        public Task<string> DeleteUser(string licenseId, string password, string userLicenseId) => Task.FromResult(CloudServer.DeleteUser(licenseId, password, userLicenseId));
    }
}
