/*
 * Extends the navigation options with the visitor's own choices: capture kind, ID-card template,
 * face finding, face camera and text recognition by the service. The option members it inherits
 * start as empty entries, but the four object members here start null, so readers must check them
 * before use.
 */
using SoltaRix.Models.Navigation;

namespace SoltaRix.Models.JsonModel
{
    /// <summary>
    /// The options of the visitor navigation.
    /// </summary>
    public class VisitorParameterModel : NavigationParameterModel
    {
        /// <summary>
        /// Null until a capture kind is chosen; reading CollectType.VisitorCollectType before that
        /// throws a NullReferenceException.
        /// </summary>
        private VisitorCollectOptionModel collectType;

        public VisitorCollectOptionModel CollectType
        {
            get { return collectType; }
            set
            {
                collectType = value;
                RaisePropertyChanged("CollectType");
            }
        }

        /// <summary>
        /// Null until set; a set template brings its IDCardName, which starts as an empty string
        /// rather than null.
        /// </summary>
        private IDCardTypeOptionModel selectedIDCardType;

        public IDCardTypeOptionModel SelectedIDCardType
        {
            get { return selectedIDCardType; }
            set
            {
                selectedIDCardType = value;
                RaisePropertyChanged("SelectedIDCardType");
            }
        }

        private VisitorFaceDectModel faceDectModel;

        /// <summary>
        /// How the face is found.
        /// </summary>
        public VisitorFaceDectModel FaceDectModel
        {
            get { return faceDectModel; }
            set
            {
                faceDectModel = value;
                RaisePropertyChanged("FaceDectModel");
            }
        }

        private DeviceModel faceCamera;

        /// <summary>
        /// Camera taking the face.
        /// </summary>
        public DeviceModel FaceCamera
        {
            get { return faceCamera; }
            set
            {
                faceCamera = value;
                RaisePropertyChanged("FaceCamera");
            }
        }

        /// <summary>
        /// False by default, so recognition by the service stays off until turned on.
        /// </summary>
        private bool isCloudRecog;

        /// <summary>
        /// Text recognition by the service.
        /// </summary>
        public bool IsCloudRecog
        {
            get { return isCloudRecog; }
            set
            {
                isCloudRecog = value;
                RaisePropertyChanged("IsCloudRecog");
            }
        }
    }
}
