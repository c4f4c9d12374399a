namespace SoltaRix.Models.TempFile
{
    public class FileModel
    {
    }
}
