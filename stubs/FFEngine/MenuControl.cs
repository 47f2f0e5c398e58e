// Stand-in for the DD engine's menus of one device (IMenuControl, IScreenMenu): the "Available
// Blocks" root, a menu per block, its edit display and method, staged edits and their commit, and
// the commands for block status, configuration save and download, cal-check readings and the DD
// library.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DaltaNor.FFcppEngine;
using FFMenu;

namespace DaltaNor.Stubs.FFEngine
{
    /// <summary>
    /// Builds an attached device's menus from its Device data, reading each menu id as a kind in
    /// the high 16 bits plus a one-based block number in the low 16, so 0x0F000002 opens the second
    /// block's menu and Root alone lists the blocks. ScreenMenu stages edits as Pending values
    /// after Var.Check, and MenuControl reports DeviceChange while any edit is pending. Commit then
    /// writes the staged edits through FFEngine.Talk on another thread. Writes go to the address
    /// captured at attach and fail if the device's address has changed. RunMethod blocks its caller
    /// on its dialogs until MethodEvent brings the matching UIId or ten minutes pass.
    /// </summary>
    public class MenuControl : IMenuControl
    {
        const uint Root = 0x0F000000, Displays = 0x0E000000, Methods = 0x0D000000;
        readonly FFEngine _engine;
        readonly Device _device;
        readonly int _address;
        readonly bool _library;
        readonly List<uint> _shown = new List<uint>();
        CancellationTokenSource _readings;

        public MenuControl(FFEngine engine, Device device, bool library)
        {
            _engine = engine;
            _device = device;
            _address = device?.Address ?? 0;
            _library = library;
        }

        public bool IsValid => _library || _device != null;

        /// <summary>
        /// Opening a menu already on the way back cuts the way back to it.
        /// </summary>
        public IScreenMenu NewMenu(uint id)
        {
            var menu = Menu(id);
            if (menu != null)
            {
                var at = _shown.IndexOf(id);
                if (at >= 0)
                    _shown.RemoveRange(at, _shown.Count - at);
                _shown.Add(id);
            }
            return menu;
        }

        public IScreenMenu NewWAO(uint id) => null;

        public IScreenMenu LastMenu()
        {
            if (_shown.Count > 1)
                _shown.RemoveAt(_shown.Count - 1);
            return _shown.Count == 0 ? null : Menu(_shown.Last());
        }

        public void Start() => _engine.Status(StatusTypes.DeviceReadDone);

        Block BlockOf(uint id)
        {
            int index = (int)(id & 0xFFFF) - 1;
            return _device != null && index >= 0 && index < _device.Blocks.Count ? _device.Blocks[index] : null;
        }

        ScreenMenu Menu(uint id)
        {
            if (_device == null)
                return null;
            if (id == Root)
                return new ScreenMenu(this, id, "Available Blocks", _device.Blocks.Select((b, i) => new Button(Root + 1 + (uint)i, ItemType.Menu, b.Label)));
            var block = BlockOf(id);
            if (block == null)
                return null;
            uint n = id & 0xFFFF;
            if ((id & 0xFFFF0000) == Root)
            {
                var items = block.Vars.Cast<IMenuItem>().ToList();
                if (block.Display != null)
                    items.Add(new Button(Displays + n, ItemType.EditDisplay, block.Display.Label));
                if (block.Method != null)
                    items.Add(new Button(Methods + n, ItemType.Method, block.Method.Label, block.Method.Help));
                return new ScreenMenu(this, id, block.Label, items);
            }
            if ((id & 0xFFFF0000) == Displays && block.Display != null)
                return new ScreenMenu(this, id, block.Display.Label, block.Display.Items.Select(i => block.Vars.First(v => v.Id == i)));
            return null;
        }

        /// <summary>
        /// A write to the device at the address it was attached at; a device moved to another
        /// address since does not answer there.
        /// </summary>
        bool Write(string data) => _device.Address == _address && _engine.Talk('W', _address, data);

        internal void Changed(Var v)
        {
            _engine.Send("HARTUpdateValue", v.Id);
            _engine.Status(_device.Vars.Any(x => x.Pending != null) ? StatusTypes.DeviceChange : StatusTypes.DeviceSame);
        }

        /// <summary>
        /// Writes the staged edits to the device off the caller's thread; no answer from the modem
        /// keeps them staged and reports a communication error.
        /// </summary>
        internal void Commit() => Task.Run(() =>
        {
            var changed = _device.Vars.Where(v => v.Pending != null).ToList();
            if (!Write(string.Join(";", changed.Select(v => v.Id + "=" + v.Pending))))
            {
                _engine.Status(StatusTypes.CommError);
                return;
            }
            foreach (var v in changed)
            {
                v.Stored = v.Pending;
                v.Pending = null;
                _engine.Send("HARTUpdateValue", v.Id);
            }
            _engine.Status(StatusTypes.CommitDone);
            _engine.Status(StatusTypes.DeviceSame);
        });

        internal void Cancel()
        {
            foreach (var v in _device.Vars.Where(v => v.Pending != null).ToList())
            {
                v.Pending = null;
                _engine.Send("HARTUpdateValue", v.Id);
            }
            _engine.Status(StatusTypes.DeviceSame);
        }

        internal void Close()
        {
            _readings?.Cancel();
            foreach (var v in _device?.Vars ?? Enumerable.Empty<Var>())
                v.Pending = null;
        }

        public int Command(uint command)
        {
            switch (command)
            {
                case 1:
                    Close();
                    return 0;
                case 16:
                case DaltaNor.App.COMMAND_AUTO_EXIT:
                    _readings?.Cancel();
                    return 0;
                case 8:
                    return ListLibrary();
                case (uint)MenuCommandNotification.idCommandUserDDFileAdded:
                    return AddDD();
            }
            if (_device == null)
                return 13;
            switch (command)
            {
                case 6:
                    return Save();
                case 12:
                    return Download();
                case 14:
                    _engine.Status(StatusTypes.KillMe);
                    return 0;
                case 17:
                    return CalVars();
                case DaltaNor.App.COMMAND_CAL_CHECK1:
                    return Readings();
                case 22:
                    _engine.Status(StatusTypes.BlockStatusStart);
                    foreach (var b in _device.Blocks)
                        _engine.Status(StatusTypes.BlockStatusData, "BLK>" + b.Label + ",STS>" + b.Status);
                    _engine.Status(StatusTypes.BlockStatusEnd);
                    return 0;
                case 23:
                    if (_device.Address == _address && _engine.Talk('A', _address))
                        return 0;
                    _engine.Status(StatusTypes.CommError);
                    return 10;
            }
            return 13;
        }

        /// <summary>
        /// The device's configuration: report rows per block (block, label, value and units) and,
        /// for each writable variable, the record a download writes back.
        /// </summary>
        int Save()
        {
            _engine.Status(StatusTypes.ConfigStart, _device.Tag);
            _engine.Status(StatusTypes.ConfigData, "B>Block,L>Variable,V>Value,U>Units");
            foreach (var b in _device.Blocks)
            {
                _engine.Status(StatusTypes.BlockName, b.Label);
                foreach (var v in b.Vars)
                    _engine.Status(StatusTypes.ConfigData, "B>" + b.Label + ",L>" + v.Label + ",V>" + v.Text + ",U>" + v.Unit);
                foreach (var v in b.Vars.Where(v => !v.Ro))
                    _engine.Status(StatusTypes.ConfigWriteData, "I>" + v.Id + ",B>" + b.Label + ",L>" + v.Label + ",V>" + v.Stored);
            }
            _engine.Status(StatusTypes.ConfigEnd, "xxxxx");
            return 0;
        }

        static string Same(string dd) => dd?.Trim().Replace('\\', '-').Replace('/', '-');

        /// <summary>
        /// Writes the .dc file given with "@" (DD, device ID and tag lines, then id~block~label~value
        /// records) to the device.
        /// </summary>
        int Download()
        {
            int Result(string text, int code)
            {
                _engine.Status(StatusTypes.ConfigWriteMsg, text);
                return code;
            }
            if (!File.Exists(_engine.ConfigFile ?? ""))
                return Result("Errors During Download: no file " + _engine.ConfigFile, 10);
            var lines = File.ReadAllLines(_engine.ConfigFile);
            if (lines.Length < 3 || Same(lines[0]) != Same(_device.Dd))
                return Result("Errors During Download: the file is for another DD", 10);
            int errors = 0;
            var writes = new Dictionary<Var, string>();
            foreach (var record in lines.Skip(3).Where(l => l.Trim().Length > 0).Select(l => l.Split(new[] { '~' }, 4)))
            {
                var v = record.Length == 4 && uint.TryParse(record[0], out var id) ? _device.Vars.FirstOrDefault(x => x.Id == id) : null;
                if (v == null || v.Ro || v.Check(record[3], out var value) != 0)
                    errors++;
                else if (value != v.Stored)
                    writes[v] = value;
            }
            if (writes.Count == 0)
                return errors == 0 ? Result("Device and File already match", 0) : Result("Errors During Download", 10);
            if (!Write(string.Join(";", writes.Select(w => w.Key.Id + "=" + w.Value))))
                return Result("Errors During Download: no answer from the device", 10);
            foreach (var w in writes)
                w.Key.Stored = w.Value;
            return errors == 0 ? Result("Download Successful", 0) : Result("Errors During Download", 10);
        }

        IEnumerable<Var> CalCandidates => _device.Vars.Where(v => v.Type == "float" && !string.IsNullOrEmpty(v.Unit));

        Var CalVar => CalCandidates.FirstOrDefault(v => v.Id.ToString() == _engine.CalVar) ?? CalCandidates.FirstOrDefault();

        int CalVars()
        {
            _engine.Status(StatusTypes.CalVarStart);
            foreach (var v in CalCandidates)
                _engine.Status(StatusTypes.CalVarData, "ID>" + v.Id + ",LA>" + v.Label + ",UN>" + v.Unit);
            var range = CalVar;
            _engine.Status(StatusTypes.CalVarRange, "URV>" + range?.Max + " ,LRV> " + range?.Min);
            return 0;
        }

        /// <summary>
        /// Streams the "#"-chosen variable as "PV=value units" every half second until stopped.
        /// </summary>
        int Readings()
        {
            var v = CalVar;
            if (v == null)
                return 13;
            _readings?.Cancel();
            var stop = _readings = new CancellationTokenSource();
            _engine.Status(StatusTypes.CalStart, "FF Calibration Check");
            Task.Run(async () =>
            {
                while (!stop.IsCancellationRequested)
                {
                    _engine.Status(StatusTypes.CalData, "PV=" + double.Parse(v.Stored, CultureInfo.InvariantCulture).ToString("0.000", CultureInfo.InvariantCulture) + " " + v.Unit);
                    await Task.Delay(500);
                }
            });
            return 0;
        }

        /// <summary>
        /// Each .ffo under the library as "M>Manufacturer, id,D>Device,R>rev,file,date", from its
        /// place &lt;manufacturer id&gt;/&lt;device type&gt;/&lt;rev&gt;&lt;dd rev&gt;.ffo and its
        /// first line "manufacturer id|device type|Manufacturer|Device".
        /// </summary>
        int ListLibrary()
        {
            var library = _engine.Library ?? "";
            var rows = Directory.Exists(library)
                ? Directory.EnumerateFiles(library, "*.ffo", SearchOption.AllDirectories)
                    .Select(f => (file: f, parts: Path.GetRelativePath(library, f).Split(Path.DirectorySeparatorChar)))
                    .Where(f => f.parts.Length == 3)
                    .Select(f =>
                    {
                        var names = File.ReadLines(f.file).FirstOrDefault()?.Split('|');
                        bool named = names?.Length == 4;
                        return "M>" + (named ? names[2] : f.parts[0]) + ", " + f.parts[0] + ",D>" + (named ? names[3] : f.parts[1])
                            + ",R>" + f.parts[2].Substring(0, Math.Min(2, f.parts[2].Length)) + "," + f.parts[2] + "," + File.GetLastWriteTime(f.file).ToString("yyyy-MM-dd");
                    })
                    .OrderBy(r => r, StringComparer.Ordinal).ToList()
                : new List<string>();
            _engine.Status(StatusTypes.DDListStart);
            foreach (var row in rows)
                _engine.Status(StatusTypes.DDListData, row);
            _engine.Status(StatusTypes.DDLIistDone);
            return 0;
        }

        /// <summary>
        /// Names the library folder (ending with a separator) the user's .ffo, given with "$",
        /// belongs in, from its first line.
        /// </summary>
        int AddDD()
        {
            var names = File.Exists(_engine.UserDD ?? "") ? File.ReadLines(_engine.UserDD).FirstOrDefault()?.Split('|') : null;
            if (names == null || names.Length != 4)
                return 13;
            _engine.Status(StatusTypes.DDFileData, Path.Combine(_engine.Library ?? "", names[0], names[1]) + "/");
            return 0;
        }

        /// <summary>
        /// Runs a block's method on the calling thread: each step's dialog waits for the UI's
        /// MethodEvent; a value is checked and written to the device; the last step ends it.
        /// </summary>
        internal int RunMethod(uint id)
        {
            var block = (id & 0xFFFF0000) == Methods ? BlockOf(id) : null;
            var method = block?.Method;
            if (method == null)
                return 13;
            MethodData Show(MethodData data)
            {
                data.Title = method.Label;
                data.Help = method.Help;
                _engine.Send<IMethodData>("HARTMethodData", data);
                if (data.Op != MethodDlgCodes.EndDialog && data.Op != MethodDlgCodes.MessageBox)
                    data.Wait();
                return data;
            }
            int End(string text, bool aborted = true)
            {
                if (aborted)
                    Show(new MethodData { Op = MethodDlgCodes.MethodDialog, TextMessage = text, Status = "Method Aborting... Press OK to continue.", HasOK = true });
                Show(new MethodData { Op = MethodDlgCodes.EndDialog, TextMessage = text, Status = "Press OK to exit Method.", HasOK = true });
                return aborted ? 1 : 0;
            }
            var steps = method.Steps;
            foreach (var step in steps.Take(steps.Count - 1))
            {
                if (step.Buttons != null)
                {
                    var menu = block.Display != null ? Displays + (id & 0xFFFF) : Root + (id & 0xFFFF);
                    var choice = Show(new MethodData { Op = MethodDlgCodes.MenuDialog, TextMessage = step.Text,
                        MenuItem = new Button(menu, ItemType.Menu, step.Text, null, step.Buttons.Select((b, n) => new EnumEntry { Value = (uint)n, Description = b }).ToList()) });
                    if (choice.AbortPressed)
                        return End("Method aborted.");
                    _engine.Status(StatusTypes.Status, "Method execution in progress...");
                    continue;
                }
                var target = block.Vars.FirstOrDefault(v => v.Id == step.Var);
                var entry = target?.Copy();
                if (entry != null)
                    entry.Pending = null;
                while (true)
                {
                    var data = Show(new MethodData { Op = MethodDlgCodes.MethodDialog, TextMessage = step.Text, Status = "Press OK button to continue method", HasOK = true, HasAbort = true, MenuItem = entry });
                    if (data.AbortPressed)
                        return End("Method aborted.");
                    if (entry == null)
                        break;
                    if (entry.Check(entry.Value, out var value) != 0)
                    {
                        Show(new MethodData { Op = MethodDlgCodes.MessageBox, MessageBoxSting = "Value out of Range" });
                        continue;
                    }
                    if (!Write(target.Id + "=" + value))
                        return End("Aborting method due to response code or device status");
                    target.Stored = value;
                    _engine.Send("HARTUpdateValue", target.Id);
                    break;
                }
            }
            return End(steps.Last().Text, false);
        }
    }

    public class ScreenMenu : IScreenMenu
    {
        readonly MenuControl _control;
        readonly List<IMenuItem> _items;

        public ScreenMenu(MenuControl control, uint id, string label, IEnumerable<IMenuItem> items)
        {
            _control = control;
            Id = id;
            Label = label;
            _items = items.ToList();
        }

        public uint Id { get; }
        public string Label { get; }
        public int ItemCount => _items.Count;
        public IMenuItem GetItemByIndex(int index) => _items[index];

        Var Find(uint externalId) => _items.OfType<Var>().FirstOrDefault(v => v.ExternalId == externalId);

        public int PreEdit(uint externalId)
        {
            var v = Find(externalId);
            return v == null ? 13 : v.Ro ? 10 : 0;
        }

        public int PostEdit(uint externalId, uint value) => Stage(externalId, value.ToString());

        public int PostEdit(uint externalId, string text, int length) => Stage(externalId, text);

        /// <summary>
        /// dateCode: month in bits 24-27, day in bits 16-23, year in the low 16 bits (the weekday in
        /// bits 28-30 is taken from the date).
        /// </summary>
        public int PostEdit(uint externalId, string time, int length, uint dateCode)
        {
            var v = Find(externalId);
            if (v == null || v.Ro)
                return v == null ? 13 : 10;
            int ret = Var.Date((int)(dateCode >> 24) & 0x0F, (int)(dateCode >> 16) & 0xFF, (int)(dateCode & 0xFFFF), time ?? "", out var value);
            return ret != 0 ? ret : Stage(externalId, value);
        }

        int Stage(uint externalId, string text)
        {
            var v = Find(externalId);
            if (v == null || v.Ro)
                return v == null ? 13 : 10;
            int ret = v.Check(text, out var value);
            if (ret != 0)
                return ret;
            v.Pending = value == v.Stored ? null : value;
            _control.Changed(v);
            return 0;
        }

        public int ExecuteMethod(uint id) => _control.RunMethod(id);

        public void CommitChanges() => _control.Commit();

        public void CancelChanges() => _control.Cancel();
    }

    public class MethodData : IMethodData
    {
        static int _lastId;
        readonly SemaphoreSlim _event = new SemaphoreSlim(0);

        public MethodDlgCodes Op { get; set; }
        public uint UIId { get; } = (uint)Interlocked.Increment(ref _lastId);
        public string Title { get; set; }
        public string Help { get; set; }
        public string Status { get; set; }
        public string TextMessage { get; set; }
        public string MessageBoxSting { get; set; }
        public bool HasOK { get; set; }
        public bool HasAbort { get; set; }
        public bool IsMenuItemGood => MenuItem != null;
        public IMenuItem MenuItem { get; set; }
        public bool NextPressed { get; set; }
        public bool AbortPressed { get; set; }
        public bool ButtonOnePressed { get; set; }
        public bool ButtonTwoPressed { get; set; }
        public bool ButtonTrePressed { get; set; }

        public void MethodEvent(uint uiId)
        {
            if (uiId == UIId)
                _event.Release();
        }

        /// <summary>
        /// A dialog left unanswered for ten minutes counts as aborted.
        /// </summary>
        internal void Wait()
        {
            if (!_event.Wait(TimeSpan.FromMinutes(10)))
                AbortPressed = true;
        }
    }
}
