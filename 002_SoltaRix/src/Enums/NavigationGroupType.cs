namespace SoltaRix.Enums
{
    public enum NavigationGroupType
    {
        BookScan,
        EducationModel,
        OfficeModel
    }
}
