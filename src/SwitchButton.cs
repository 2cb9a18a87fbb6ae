/*
 * Makes a radio-style toggle whose look comes from a style keyed by its own type, and exposes an
 * image, text, text size and three brushes as dependency properties for that template to bind to.
 * The static constructor registers every property and changes the default style key before any
 * instance exists. The CLR properties only forward to GetValue and SetValue. Checked state and
 * grouping are inherited from RadioButton, so checking one button unchecks the others in its
 * group.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace Bamboo
{
    public class SwitchButton : RadioButton
    {
        public static DependencyProperty ImageSourceProperty;
        public static DependencyProperty TextColorProperty;
        public static DependencyProperty HoverBackgroundProperty;
        public static DependencyProperty CheckedBackgroundProperty;
        public static DependencyProperty TextProperty;
        public static DependencyProperty TextSizeProperty;

        static SwitchButton()
        {
            // With a null default, no image is shown until a style or caller sets one.
            ImageSourceProperty =
                DependencyProperty.Register("ImageSource",
                    typeof(ImageSource), typeof(SwitchButton),
                        new FrameworkPropertyMetadata(null));

            // Each default brush is created once here and is shared as the default by every
            // SwitchButton that doesn't set its own.
            TextColorProperty =
                DependencyProperty.Register("TextColor",
                    typeof(Brush), typeof(SwitchButton),
                        new FrameworkPropertyMetadata(new SolidColorBrush(Colors.DarkGray)));

            HoverBackgroundProperty =
                DependencyProperty.Register("HoverBackground",
                    typeof(Brush), typeof(SwitchButton),
                        new FrameworkPropertyMetadata(new SolidColorBrush(Colors.White)));

            CheckedBackgroundProperty =
                DependencyProperty.Register("CheckedBackground",
                    typeof(Brush), typeof(SwitchButton),
                        new FrameworkPropertyMetadata(new SolidColorBrush(Colors.White)));

            // Text and TextSize are registered without metadata, so Text defaults to null and
            // TextSize defaults to 0.0, the default for double.
            TextProperty =
                DependencyProperty.Register("Text",
                    typeof(string), typeof(SwitchButton));

            TextSizeProperty =
                DependencyProperty.Register("TextSize",
                    typeof(double), typeof(SwitchButton));

            // Without this override the control would keep RadioButton's default style. With it,
            // WPF looks up the style keyed by typeof(SwitchButton), which must supply the template
            // that uses these properties.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SwitchButton), new FrameworkPropertyMetadata(typeof(SwitchButton)));
        }

        /// <summary>
        /// Category groups the property in a designer's property grid, and Bindable marks it as a
        /// binding target.
        /// </summary>
        [Category("Custom")]
        [Bindable(true)]
        public ImageSource ImageSource
        {
            // XAML and bindings set values through the dependency property system directly and
            // skip this wrapper, so logic added to a getter or setter would not run for them.
            get
            {
                return (ImageSource)GetValue(ImageSourceProperty);
            }
            set
            {
                SetValue(ImageSourceProperty, value);
            }
        }

        [Category("Brushes")]
        [Bindable(true)]
        public Brush TextColor
        {
            get
            {
                return (Brush)GetValue(TextColorProperty);
            }
            set
            {
                SetValue(TextColorProperty, value);
            }
        }

        [Category("Brushes")]
        [Bindable(true)]

        public Brush HoverBackground
        {
            get
            {
                return (Brush)GetValue(HoverBackgroundProperty);
            }
            set
            {
                SetValue(HoverBackgroundProperty, value);
            }
        }

        [Category("Brushes")]
        [Bindable(true)]
        public Brush CheckedBackground
        {
            get
            {
                return (Brush)GetValue(CheckedBackgroundProperty);
            }
            set
            {
                SetValue(CheckedBackgroundProperty, value);
            }
        }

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

        [Bindable(true)]
        public double TextSize
        {
            get
            {
                return (double)GetValue(TextSizeProperty);
            }
            set
            {
                SetValue(TextSizeProperty, value);
            }
        }

    }
}
