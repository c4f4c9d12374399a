namespace SoltaRix.Enums
{
    public enum CurTainType
    {

    }
}
