/*
 * Pairs a cropping mode with an option entry; NavigationParameterModel starts its Cropping with
 * one whose mode is the enum's zero value.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// A cropping option.
    /// </summary>
    public class CroppingOptionModel : BaseOptionModel
    {
        private CroppingEnum croppingMode;

        public CroppingEnum CroppingMode
        {
            get { return croppingMode; }
            set
            {
                croppingMode = value;
                RaisePropertyChanged("CroppingMode");
            }
        }
    }
}
