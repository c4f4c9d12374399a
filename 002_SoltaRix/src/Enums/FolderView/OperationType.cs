namespace SoltaRix.Enums.FolderView
{
    /// <summary>
    /// Change of the captured pages: Add (a page published with it) or DeleteAll.
    /// </summary>
    public enum OperationType
    {
        Add,
        DeleteAll
    }
}
