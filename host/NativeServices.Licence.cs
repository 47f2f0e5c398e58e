namespace DaltaNor.Host
{
    public partial class NativeServices
    {
        /// <summary>
        /// Stand-in for the vendor's licence server: it refuses every registration and transfer;
        /// the reply carries no licence ID or password.
        /// </summary>
        public string RegisterApp(string deviceSN, string email, string purchaseId) => Refused;

        public string TransferApp(string deviceSN, string licenseId, string purchaseId) => Refused;

        const string Refused = "{\"error\":\"licence server refused: licence missing\"}";
    }
}
