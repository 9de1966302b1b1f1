// Stand-in for Plugin.DeviceInfo: the device id is the phone's (Phone.DeviceId: env SYROVIA_DEVICE_ID or a fixed id).
using Plugin.DeviceInfo.Abstractions;
using Xamarin.Forms.StandIn;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Id { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new PhoneDeviceInfo();

        sealed class PhoneDeviceInfo : IDeviceInfo
        {
            public string Id => Phone.DeviceId;
        }
    }
}
