/*
 * Tells whether edge fixing is available for a cropping mode: the automatic, multi and fitting
 * modes allow it, while None, self-defined and both desktop modes do not.
 */
using SoltaRix.Enums;
using SoltaRix.Services.Navigation;

namespace SoltaRix.Services.Windows.Navigation
{
    public class OptionIsEnabledService: IOptionIsEnabled
    {
        public bool EdgeFixingIsEnabledByCropping(CroppingEnum cropping)
        {
            switch (cropping)
            {
                case CroppingEnum.Multi:
                case CroppingEnum.Automatic:
                case CroppingEnum.CurveFitting:
                case CroppingEnum.StraightFitting:
                    return true;
                case CroppingEnum.None:
                case CroppingEnum.SelfDefined:
                case CroppingEnum.AutomaticDesktop:
                case CroppingEnum.AutomaticMultiDesktop:
                    return false;
                // Any cropping mode not listed above is treated as allowing edge fixing.
                default:
                    return true;
            }
        }
    }
}
