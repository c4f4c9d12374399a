using System.Collections.Generic;

namespace SoltaRix.Models
{
    /// <summary>
    /// One definition: the main line and its sub lines (examples).
    /// </summary>
    public class des
    {
        public string main { get; set; }

        public List<string> sub { get; set; }
    }
}
