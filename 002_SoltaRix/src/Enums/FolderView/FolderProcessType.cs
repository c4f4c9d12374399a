namespace SoltaRix.Enums.FolderView
{
    /// <summary>
    /// Processing state of a folder item.
    /// </summary>
    public enum FolderProcessType
    {
        BeginProcess,
        EndProcess
    }
}
