using System;

namespace DaltaNor.Host
{
    public partial class NativeServices
    {
        public bool FillNetwork() => throw new NotSupportedException("HART-IP gateway network: not joined yet");
    }
}
