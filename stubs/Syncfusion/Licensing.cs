// Stand-in for Syncfusion.Licensing: the component vendor's licence registration, which the refund screen calls before
// it builds its controls. It takes the key and checks nothing.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
