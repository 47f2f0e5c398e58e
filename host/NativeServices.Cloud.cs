using System;
using System.Threading.Tasks;

namespace DaltaNor.Host
{
    public partial class NativeServices
    {
        public Task<string> GetUserAsync(string licenseId, string password) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> GetUserByIDAsync(string licenseId, string password, string userLicenseId) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> GetCloudFileListAsync(string licenseId, string password, string ownerLicenseId, byte fileType) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> GetGroupMembersAsync(string licenseId, string password) => throw new NotSupportedException("cloud: not joined yet");
        public Task<bool> GetCloudFileAsync(string licenseId, string password, string localBasePath, string recordId, string ext, byte fileType) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> AddCloudFileAsync(string licenseId, string password, string tag, string model, string deviceId, string fileName, string notes, string date, string asFound, string signature, byte fileType) => throw new NotSupportedException("cloud: not joined yet");
        public Task<bool> SendCloudFileAsync(string licenseId, string password, string localFile, string recordId, byte fileType) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> DeleteCloudFileAsync(string licenseId, string password, string recordId, string ext, byte fileType) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> DeleteCloudRecordAsync(string licenseId, string password, string recordId, byte fileType) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> UpdateEmail(string licenseId, string password, string email) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> GroupInfo(string licenseId, string password, string adminEmail, string groupId) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> GroupAdminInfo(string licenseId, string password, string groupId) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> GetPendingJoinRequests(string licenseId, string password) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> InviteMembership(string licenseId, string password, string email) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> RequestGroupMembership(string licenseId, string password, string email, string groupName, string join) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> AcceptMembership(string licenseId, string password, string groupId, string accept) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> LeaveGroup(string licenseId, string password) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> GroupLoginState(string licenseId, string password, string userLicenseId, bool enabled) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> AcceptUser(string licenseId, string password, string userLicenseId, string accept) => throw new NotSupportedException("cloud: not joined yet");
        public Task<string> DeleteUser(string licenseId, string password, string userLicenseId) => throw new NotSupportedException("cloud: not joined yet");
    }
}
