namespace SoltaRix.Helpers.Record
{
    public static class RecordSDKHepler
    {
    }
}
