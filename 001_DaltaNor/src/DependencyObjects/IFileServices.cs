namespace DaltaNor.DependencyObjects
{
    /// <summary>
    /// Platform storage: the external storage root that holds ZenroTra/, and the app's own storage.
    /// </summary>
    public interface IFileServices
    {
        string ExternalStoragePath { get; }
        string InternalStoragePath { get; }
        bool FileExist(string path);
        /// <summary>
        /// The SD card's root, or "" when there is no card.
        /// </summary>
        string sdCardPath();
    }
}
