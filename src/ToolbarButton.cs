/*
 * Adds an icon and a text label to a standard Button as dependency properties, and points the
 * default style key at ToolbarButton so a style keyed by that type supplies the template that
 * shows them. Both properties are registered in the static constructor, and click and command
 * behaviour come unchanged from Button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace Bamboo
{
    public class ToolbarButton : Button
    {
        public static readonly DependencyProperty IconProperty;

        public ImageSource Icon
        {
            get
            {
                return (ImageSource)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        public static readonly DependencyProperty TextProperty;

        [Bindable(true)]
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        static ToolbarButton()
        {
            IconProperty =
                DependencyProperty.Register("Icon",
                    typeof(ImageSource), typeof(ToolbarButton),
                        new UIPropertyMetadata(null));

            TextProperty =
                DependencyProperty.Register("Text", typeof(string),
                    typeof(ToolbarButton));

            // Without this line the button would render with Button's default template, which
            // doesn't show Icon or Text.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolbarButton), new FrameworkPropertyMetadata(typeof(ToolbarButton)));
        }
    }
}
