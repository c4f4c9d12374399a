namespace SoltaRix.Enums
{
    /// <summary>
    /// The navigations (functions) of the main window.
    /// </summary>
    public enum NavigationEnum
    {
        Document,
        Photo,
        Book,
        Barcode,
        IDCard,
        IDDocument,
        STR,
        Visitor,
        Email,
        Photocopy,
        OCR,
        Translator,
        Video,
        Visualizer,
        HotKey,
        ADVERT,
        Healper
    }
}
