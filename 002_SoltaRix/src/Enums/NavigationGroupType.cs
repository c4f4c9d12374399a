namespace SoltaRix.Enums
{
    /// <summary>
    /// Groups the navigations are shown in.
    /// </summary>
    public enum NavigationGroupType
    {
        OfficeModel,
        EducationModel,
        BookScan
    }
}
