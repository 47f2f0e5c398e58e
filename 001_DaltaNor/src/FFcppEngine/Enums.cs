/*
 * These enums type the engine's menu data. IMethodData.Op uses MethodDlgCodes, and IMenuItem uses
 * ItemType, DrawingStyles and FieldType for ItemType, Style and FormatType.
 */
namespace DaltaNor.FFcppEngine
{
    public enum MethodDlgCodes
    {
        MethodDialog, MethodUpdate, MessageBox, MenuDialog, EndDialog, ApplyEdits
    }

    public enum ItemType
    {
        /// <summary>
        /// Members take implicit values from 0 in order: NotAnItemType is 0, Variable 1, Menu 3.
        /// Inserting or reordering a member shifts every later value.
        /// </summary>
        NotAnItemType, Variable, Command, Menu, EditDisplay, Method, Refresh, Unit, WaO, ItemArray,
        Collection, ReservedOne, Block, Program, Record, Array, VariableList, ResponseCodes, Domain,
        Member, File, Chart, Graph, Axis, Waveform, Source, List, Grid, Image, Blob, ReservedZeta,
        MaxType, FormatObject, DeviceDirectory, BlockDirectory, Parameter, ParameterList,
        BlockCharacteristic, CriticalItem
    }

    public enum DrawingStyles
    {
        Window, Dialog, Page, Group, Menu, Table, MethodDialog, EditDisplay, Method, Var, Index, Enum,
        BitEnum, Bit, Image, Scope, Separator, Newline, ConstString, Tab, Grid, Template, Parent,
        Record, DoNotUse, WaO
    }

    public enum FieldType
    {
        String, UnsignedInt, SignedInt, Float, Double, Password, Hex, DateTime, Time, Diff, Timevalue
    }
}
