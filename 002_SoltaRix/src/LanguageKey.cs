namespace SoltaRix
{
    /// <summary>
    /// Language keys of the built-in keyboard shortcuts; a shortcut setting names its action by
    /// one of these (CustomHot_Key), as text.
    /// </summary>
    public enum LanguageKey
    {
        /// <summary>
        /// Brings the minimised main window back.
        /// </summary>
        Key_ButtonKey_Active,

        /// <summary>
        /// Takes a picture on the selected page.
        /// </summary>
        Key_ButtonKey_Capture
    }
}
