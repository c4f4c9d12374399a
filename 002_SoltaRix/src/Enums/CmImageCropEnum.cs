namespace SoltaRix.Enums
{
    public enum CmImageCropEnum
    {
        AIDOCUMENTS,
        AUTO_DEDICATED_MULITI,
        AUTO_DEDICATED_PART,
        AUTO_DEDICATED_PART_64,
        AUTO_PART,
        BOOK_COVE,
        CROP_OFF,
        MANUAL_MULITI,
        SPECI_FIC
    }
}
