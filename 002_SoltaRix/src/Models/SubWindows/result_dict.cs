namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// Dictionary part of a translation; lang is 0 for Chinese and 1 for English.
    /// </summary>
    public class result_dict
    {
        public string lang { get; set; }

        public WordResult word_result { get; set; }
    }
}
