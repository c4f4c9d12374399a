using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// The new-word panel of the translator: the word book file, its words and their export.
    /// NewWordViewModel handles it and reads WordNameTextBox.
    /// </summary>
    public partial class NewWordView : UserControl
    {
        public NewWordView()
        {
            InitializeComponent();
        }
    }
}
