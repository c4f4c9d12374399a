using SoltaRix.Enums;

namespace SoltaRix.Services
{
    /// <summary>
    /// Tells whether an option can be enabled for the current settings.
    /// </summary>
    public interface IOptionIsEnabled
    {
        bool EdgeFixingIsEnabledByCropping(CroppingEnum cropping);
    }
}
