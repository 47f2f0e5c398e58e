namespace DaltaNor.Enums
{
    /// <summary>
    /// The fileType of a cloud record.
    /// </summary>
    public enum CloudFileType : byte
    {
        configRecord = 1,
        calCheckRecord = 2
    }
}
