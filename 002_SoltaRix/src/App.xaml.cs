using System.Windows;

namespace SoltaRix
{
    /// <summary>
    /// The program's start.
    /// </summary>
    public partial class App : Application
    {
    }
}
