// Stand-in for the host framework's device registry and device types (Aurora.Api,
// Aurora.Api.Devices): devices and their configs kept by device id.
using System.Collections.Generic;

namespace Aurora.Api
{
    public enum DeviceType
    {
        Unknown = 0,
        Camera,
        Light,
        Motion,
        Io,
    }

    public interface IDeviceConfig { }

    public interface IConnConfig { }

    public class Device
    {
        public DeviceType Type { get; set; }
        public string DeviceId { get; set; }
    }

    public class DeviceManager
    {
        private readonly Dictionary<string, Device> _devices = new Dictionary<string, Device>();
        private readonly Dictionary<string, IDeviceConfig> _configs = new Dictionary<string, IDeviceConfig>();

        public Device this[string deviceId] => _devices.TryGetValue(deviceId, out var device) ? device : null;

        public void AddDevice(Device device, IDeviceConfig config = null)
        {
            _devices[device.DeviceId] = device;
            if (config != null)
                _configs[device.DeviceId] = config;
        }

        public IDeviceConfig GetDeviceConfig(string deviceId) =>
            _configs.TryGetValue(deviceId, out var config) ? config : null;
    }
}

namespace Aurora.Api.Devices
{
    /// <summary>
    /// An axis position: X, Y, Z and theta.
    /// </summary>
    public class Position
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double T { get; set; }
    }

    public enum LightColorType
    {
        White = 0,
        Red,
        Green,
        Blue,
        IR,
    }
}
