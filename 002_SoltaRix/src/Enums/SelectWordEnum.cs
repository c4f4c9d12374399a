namespace SoltaRix.Enums
{
    /// <summary>
    /// Word selection types of the translator, as Config\SoftwareConfig.json lists them
    /// (SelectWordTypeList): the word pointed at, or the words in a drawn frame.
    /// </summary>
    public enum SelectWordEnum
    {
        Point,
        Area
    }
}
