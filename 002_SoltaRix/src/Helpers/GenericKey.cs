namespace SoltaRix.Helpers
{
    /// <summary>
    /// Language package keys shared by several views.
    /// </summary>
    public static class GenericKey
    {
        /// <summary>
        /// Each value equals its field name and must match a key in the language packages. As
        /// constants, they compile into callers.
        /// </summary>
        public const string Key_FullScreen = "Key_FullScreen";

        public const string Key_HotkeySetting_Reset = "Key_HotkeySetting_Reset";

        public const string Key_Internet_ToBeDown = "Key_Internet_ToBeDown";

        public const string Key_NavigationToolTips_Visualizer = "Key_NavigationToolTips_Visualizer";

        public const string Key_OutputFormatForPhoto = "Key_OutputFormatForPhoto";

        public const string Key_OutputFormatForVideo = "Key_OutputFormatForVideo";

        public const string Key_Visualizer_FreezeVideo = "Key_Visualizer_FreezeVideo";
    }
}
