namespace SoltaRix.Enums
{
    public enum NavigationEnum
    {
        ADVERT,
        Barcode,
        Book,
        Document,
        Email,
        HotKey,
        IDCard,
        IDDocument,
        OCR,
        Photo,
        Photocopy,
        STR,
        Translator,
        Video,
        Visitor,
        Visualizer
    }
}
