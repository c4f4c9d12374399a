namespace SoltaRix.Enums
{
    public enum SelectWordEnum
    {

    }
}
