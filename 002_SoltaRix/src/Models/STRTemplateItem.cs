namespace SoltaRix.Models
{
    /// <summary>
    /// A template of the STR template service: its numeric type and name.
    /// </summary>
    public class STRTemplateItem
    {
        public int type { get; set; }

        public string name { get; set; }
    }
}
