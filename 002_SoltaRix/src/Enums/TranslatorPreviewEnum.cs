namespace SoltaRix.Enums
{
    public enum TranslatorPreviewEnum
    {
        Camera,
        Picture
    }
}
