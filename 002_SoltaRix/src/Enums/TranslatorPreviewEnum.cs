namespace SoltaRix.Enums
{
    /// <summary>
    /// What the translator shows: the camera or a picture.
    /// </summary>
    public enum TranslatorPreviewEnum
    {
        Camera,
        Picture
    }
}
