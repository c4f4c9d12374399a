namespace SoltaRix.Enums
{
    public enum GroupTypes
    {

    }
}
