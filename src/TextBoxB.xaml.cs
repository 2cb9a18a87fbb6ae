/*
 * Text box that selects its whole content whenever it gains keyboard focus.
 */
namespace Bamboo
{
    using System.Windows;
    using System.Windows.Controls;

    public class TextBoxB : TextBox
    {
        public TextBoxB()
        {
            this.Visibility = Visibility.Visible;
            this.IsKeyboardFocusedChanged += new DependencyPropertyChangedEventHandler(TextBoxB_IsKeyboardFocusedChanged);
        }

        private void TextBoxB_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only gaining focus matters; losing focus leaves the selection alone.
            if ((bool)e.NewValue == true)
            {
                this.SelectAll();
            }
        }
    }
}
