// Stand-in for the native FF stack and DD engine (IFFcppEngine).
using System;
using DaltaNor.FFcppEngine;

namespace DaltaNor.Stubs.FFEngine
{
    public class FFEngine : IFFcppEngine
    {
        SendReceiveCallback _sendReceive;

        public void RegisterSendReceiveCallback(SendReceiveCallback callback) => _sendReceive = callback;

        public ILibControl Initialize(uint mode) => throw new NotSupportedException("FF engine: live list not written yet");

        public IMenuControl InitializeMenu(uint menuType) => throw new NotSupportedException("FF engine: menus not written yet");

        public void KillDeviceObject() { }

        public void SetStoragePath(string path) { }
    }
}
