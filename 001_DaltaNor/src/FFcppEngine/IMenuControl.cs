namespace DaltaNor.FFcppEngine
{
    /// <summary>
    /// The DD menus of one device; NewMenu, NewWAO and LastMenu answer null on failure.
    /// </summary>
    public interface IMenuControl
    {
        bool IsValid { get; }
        IScreenMenu NewMenu(uint id);
        IScreenMenu NewWAO(uint id);
        IScreenMenu LastMenu();
        void Start();
        int Command(uint command);
    }
}
