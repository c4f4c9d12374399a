namespace SoltaRix.Models.VideoManager
{
    /// <summary>
    /// A microphone: its index in the camera SDK and, as DisplayName, its name.
    /// </summary>
    public class AudioDeviceModel : BaseOptionModel
    {
        public AudioDeviceModel()
        {
        }

        public AudioDeviceModel(int key, string displayName)
        {
            Key = key;
            DisplayName = displayName;
        }

        private int key;

        /// <summary>
        /// Index of the microphone in the camera SDK.
        /// </summary>
        public int Key
        {
            get { return key; }
            set
            {
                key = value;
                RaisePropertyChanged("Key");
            }
        }
    }
}
