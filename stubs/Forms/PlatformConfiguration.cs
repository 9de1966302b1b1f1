// Stand-in for Xamarin.Forms.PlatformConfiguration: the app imports the namespace and uses nothing from it.
namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android
    {
    }
}
