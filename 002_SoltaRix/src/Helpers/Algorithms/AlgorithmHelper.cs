namespace SoltaRix.Helpers.Algorithms
{
    public static class AlgorithmHelper
    {
    }
}
