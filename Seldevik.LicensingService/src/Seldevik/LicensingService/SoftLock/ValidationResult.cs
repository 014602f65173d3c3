/*
 * The two outcomes a SoftLock check reports: Registed or Failed.
 */
namespace Seldevik.LicensingService.SoftLock
{
    public enum ValidationResult
    {
        Registed,
        Failed
    }
}
