namespace DaltaNor.FFcppEngine
{
    /// <summary>
    /// One shown menu. PreEdit and PostEdit answer 0 good, 10 failed, 11 out of range,
    /// 12 memory failure, 13 not found; the date/time PostEdit answers 100..699 on a parse error.
    /// </summary>
    public interface IScreenMenu
    {
        uint Id { get; }
        string Label { get; }
        int ItemCount { get; }
        IMenuItem GetItemByIndex(int index);
        int PreEdit(uint externalId);
        int PostEdit(uint externalId, uint value);
        int PostEdit(uint externalId, string text, int length);
        int PostEdit(uint externalId, string text, int length, uint dateCode);
        int ExecuteMethod(uint id);
        void CommitChanges();
        void CancelChanges();
    }
}
