namespace FFMenu
{
    public static class FFDLLClasses
    {
        /// <summary>
        /// The menu set IFFcppEngine.InitializeMenu opens.
        /// </summary>
        public enum MenuType : uint
        {
            idTypeMenuDevice = 0,
            idTypeMenuPic = 1
        }
    }

    /// <summary>
    /// Commands that tell the engine of a change the app made; kept clear of the menu command numbers.
    /// </summary>
    public enum MenuCommandNotification : uint
    {
        idCommandUserDDFileAdded = 100
    }

    public enum DDFileTypes
    {
        ffo,
        cff
    }
}
