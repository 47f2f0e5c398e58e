// Stand-in for the FF stack's live list (ILibControl) on the simulated segment: the scan, the
// identity of each node, the choice of the device to attach, the change of address and tag, and the
// mobiLink session set-up it asks the app for.
using System.Linq;
using System.Threading.Tasks;
using Acr.Settings;
using DaltaNor.FFcppEngine;

namespace DaltaNor.Stubs.FFEngine
{
    public class LibControl : ILibControl
    {
        readonly FFEngine _engine;

        public LibControl(FFEngine engine) => _engine = engine;

        public int CreateLicense() => 0;
        public int CreateCom() => 0;
        public int CreateInterface() => 0;
        public int CreateListener() => 0;

        /// <summary>
        /// 1: the mobiLink session set-up the engine asked for with MobiLinkInit; 1 back when it fails.
        /// </summary>
        public int DoCommand(uint command) => command == 1 && !App.FF.mobiLinkInit() ? 1 : 0;

        Device Node(int address) => _engine.Segment.Devices.FirstOrDefault(d => d.Address == address);

        /// <summary>
        /// Over a mobiLink modem it first asks for the session set-up (MobiLinkInit), as the engine
        /// does. 1 when the modem does not answer the scan; otherwise the listener reports each node it
        /// finds (LiveListAdd) a moment later, as the token goes round the segment.
        /// </summary>
        public int OpenPort(ushort slotTime, byte maxResponseDelay, byte minInterPduDelay, byte firstUnpolledNode, byte numConsecUnpolledNodes)
        {
            if (Settings.Current.Get<bool>("ismobiLink", false))
                _engine.Status(StatusTypes.MobiLinkInit);
            if (!_engine.Talk('S', 0))
                return 1;
            Task.Run(async () =>
            {
                await Task.Delay(200);
                foreach (var device in _engine.Segment.Devices.ToList())
                    _engine.Status(StatusTypes.LiveListAdd, device.Address.ToString());
            });
            return 0;
        }

        /// <summary>
        /// Reports the node as "Tag$Address$DeviceID", then the live list as 32 bytes of 8 addresses
        /// each, most significant bit first, printed as signed numbers joined by 'x'.
        /// </summary>
        public int SMIdentify(byte node)
        {
            var device = Node(node);
            if (device == null || !_engine.Talk('I', node))
                return 1;
            _engine.Status(StatusTypes.LiveListData, device.Tag + "$" + device.Address + "$" + device.Id);
            var bits = new byte[32];
            foreach (var d in _engine.Segment.Devices)
                bits[d.Address / 8] |= (byte)(0x80 >> (d.Address % 8));
            _engine.Status(StatusTypes.LiveListStatus, string.Join("x", bits.Select(b => (sbyte)b)));
            return 0;
        }

        public int DeviceIdentity(byte address)
        {
            _engine.Selected = Node(address);
            return _engine.Selected == null ? 1 : 0;
        }

        /// <summary>
        /// Gives the node at oldAddress a new address (16..247, free) and tag (1..32 characters).
        /// </summary>
        public int AssignDevice(string newAddress, string newTag, byte oldAddress)
        {
            var device = Node(oldAddress);
            var tag = newTag?.Trim() ?? "";
            if (device == null || !byte.TryParse(newAddress, out var address) || address < 16 || address > 247
                || (address != oldAddress && Node(address) != null) || tag.Length == 0 || tag.Length > 32
                || !_engine.Talk('N', oldAddress, address + "$" + tag))
                return 1;
            device.Address = address;
            device.Tag = tag;
            return 0;
        }
    }
}
