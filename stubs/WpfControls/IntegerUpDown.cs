// Stand-in for Xceed's IntegerUpDown (Extended WPF Toolkit), which no registry serves here: a text
// box for a whole number.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : TextBox
    {
        /// <summary>
        /// The number in the box, or null when its text is not one.
        /// </summary>
        public int? Value
        {
            get => int.TryParse(Text, out var value) ? value : null;
            set => Text = value?.ToString();
        }
    }
}
