namespace DaltaNor.FFcppEngine
{
    /// <summary>
    /// A method's request to the UI. The engine waits until MethodEvent(UIId) and then reads the
    /// flag that was set.
    /// </summary>
    public interface IMethodData
    {
        MethodDlgCodes Op { get; }
        uint UIId { get; }
        string Title { get; }
        string Help { get; }
        string Status { get; }
        string TextMessage { get; }
        string MessageBoxSting { get; }
        bool HasOK { get; }
        bool HasAbort { get; }
        bool IsMenuItemGood { get; }
        IMenuItem MenuItem { get; }
        bool NextPressed { get; set; }
        bool AbortPressed { get; set; }
        bool ButtonOnePressed { get; set; }
        bool ButtonTwoPressed { get; set; }
        bool ButtonTrePressed { get; set; }
        void MethodEvent(uint uiId);
    }
}
