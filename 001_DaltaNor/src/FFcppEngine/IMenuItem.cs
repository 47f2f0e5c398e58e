namespace DaltaNor.FFcppEngine
{
    /// <summary>
    /// One item of a menu: a variable, a sub-menu, an edit display or a method.
    /// </summary>
    public interface IMenuItem
    {
        uint Id { get; }
        uint ExternalId { get; }
        uint WaoId { get; }
        ItemType ItemType { get; }
        DrawingStyles Style { get; }
        FieldType FormatType { get; }
        int FormatMaxWidth { get; }
        string Label { get; }
        string Help { get; }
        string Unit { get; }
        string Value { get; set; }
        uint Val { get; set; }
        bool IsReadOnly { get; }
        bool HasChanged { get; }
        bool IsValid { get; }
        int NumEnums { get; }
        IEnumTrilogy EnumItem(int index);
    }

    /// <summary>
    /// One enumeration entry; for a bit-enumeration Value is the bit mask.
    /// </summary>
    public interface IEnumTrilogy
    {
        uint Value { get; }
        string Description { get; }
        string Help { get; }
    }
}
