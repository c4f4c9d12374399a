/*
 * Holds an English word's forms as string lists, one list per form, such as the -ing form, past
 * tense and plural; simple_means carries it.
 */
using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// Word forms of an English word.
    /// </summary>
    public class exchange
    {
        public List<string> word_ing { get; set; }

        public List<string> word_done { get; set; }

        public List<string> word_past { get; set; }

        public List<string> word_pl { get; set; }

        public List<string> word_third { get; set; }
    }
}
