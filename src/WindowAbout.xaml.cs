/*
 * Shows the About window, turning the license record from App.Core into edition and licensee text.
 * The constructor switches between the pro panel and the buy-now text by license status. Link
 * clicks go to App.Core.OpenUrl, and the button closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Resources;

namespace Bamboo
{
    public partial class WindowAbout : Window
    {
        public LicenseInfo LicenseInfo { get; set; }

        public String Edition
        {
            get
            {
                // With no license record, both text properties fall back to an empty string.
                if (LicenseInfo == null) return "";

                switch (LicenseInfo.Status)
                {
                    // Only the two pro statuses have their own label; any other status falls
                    // through to the free edition.
                    case LicenseInfo.StatusEnum.PRO_PAID:
                        return "Profession Edition";
                    case LicenseInfo.StatusEnum.PRO_TRIAL:
                        return "Profession Edition Trial License";
                    default:
                        return "Free Edition";
                }
            }
        }

        public String Licensee
        {
            get
            {
                if (LicenseInfo != null) return LicenseInfo.Licensee;
                return "";
            }
        }

        public WindowAbout()
        {
            LicenseInfo = App.Core.GetLicenseInfo();
            InitializeComponent();

            // 显示购买或激活按钮
            this.panelPro.Visibility = LicenseInfo.Status == LicenseInfo.StatusEnum.PRO_PAID ? Visibility.Visible : Visibility.Collapsed;
            // The two conditions are opposite, so exactly one of the pro panel and the buy-now
            // text is visible.
            this.textBuyNow.Visibility = LicenseInfo.Status == LicenseInfo.StatusEnum.PRO_PAID ? Visibility.Collapsed : Visibility.Visible;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            App.Core.OpenUrl(e.Uri.AbsoluteUri);
            // Marking the event handled stops the hyperlink from navigating on its own after
            // OpenUrl.
            e.Handled = true;
        }
    }
}
