using System.Windows;

namespace Bamboo
{
    public static class GUIControl
    {
        /// <summary>
        /// Icons for BambooCore.BambooMsgBox, passed on as its icon index.
        /// </summary>
        public enum MsgBoxIcon
        {
            Error = MessageBoxImage.Error,
            Warning = MessageBoxImage.Warning
        }
    }
}
