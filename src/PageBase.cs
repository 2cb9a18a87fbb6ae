/*
 * Base for property pages: subclasses override Title, Load, Validate and SetValues. The defaults
 * here give an empty title, ignore the input, accept everything and store nothing.
 */
namespace Bamboo
{
    using BambooData;

    using System.Windows;
    using System.Windows.Controls;

    public class PageBase : UserControl
    {
        public Window ParentWindow
        {
            get
            {
                return Window.GetWindow(this);
            }
        }

        public virtual string Title
        {
            get
            {
                return "";
            }
        }

        public virtual void Load(object o)
        {
        }

        public virtual bool Validate()
        {
            return true;
        }

        public virtual void SetValues()
        {
        }
    }
}
