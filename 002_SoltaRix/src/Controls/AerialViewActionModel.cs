namespace SoltaRix.Controls
{
    public class AerialViewActionModel
    {
    }
}
