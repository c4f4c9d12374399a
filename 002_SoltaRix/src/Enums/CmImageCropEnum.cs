namespace SoltaRix.Enums
{
    /// <summary>
    /// Crop types sent to the camera SDK (camSetImageAutoCrop).
    /// </summary>
    public enum CmImageCropEnum
    {
        CROP_OFF = 0,
        AUTO_PART,
        SPECI_FIC,
        MANUAL_MULITI,
        BOOK_COVE,
        AUTO_DEDICATED_PART,
        AUTO_DEDICATED_MULITI,
        AUTO_DEDICATED_PART_64,
        AIDOCUMENTS
    }
}
