// Stand-in for the licence client's ILicenseManagement (see LicenseManager.cs): the licence steps
// that a program's licence panel carries out.
namespace Bellabex.LicenseCheck.Models
{
    public interface ILicenseManagement
    {
        void SubscribeLicense(string licenseKey);
        void UnSubscribeLicense();
        void CheckLicense();
    }
}
