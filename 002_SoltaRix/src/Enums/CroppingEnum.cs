namespace SoltaRix.Enums
{
    public enum CroppingEnum
    {
        Automatic,
        AutomaticDesktop,
        AutomaticDesktop64,
        AutomaticMultiDesktop,
        BookCover,
        CurveFitting,
        Custom,
        Multi,
        None,
        Portrait,
        SelfDefined,
        StraightFitting
    }
}
