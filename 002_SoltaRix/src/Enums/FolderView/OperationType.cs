namespace SoltaRix.Enums.FolderView
{
    public enum OperationType
    {

    }
}
