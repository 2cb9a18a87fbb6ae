/*
 * Hosts option pages as tabs: each page is wrapped in a TabItem, kept in a list and loaded once
 * when the window is built. OK and Apply both check every page before any page saves, then tell
 * the user that a restart may be needed. OK closes only on success, and Cancel closes without
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Bamboo
{
    public partial class WindowOption : Window
    {
        private List<PageBase> pages = new List<PageBase>();

        public WindowOption()
        {
            InitializeComponent();

            // 增加Tabs
            AddTabPage(new PageOptionGeneral());

            // 加载
            foreach (PageBase page in pages)
                page.Load(null);
        }

        private void AddTabPage(PageBase page)
        {
            TabItem tab = new TabItem();
            tab.Header = page.Title;
            // NaN lets the tab size itself to its header.
            tab.Height = Double.NaN; // auto

            this.tabControl.Items.Add(tab);
            tab.Content = page;

            pages.Add(page);
        }

        /// <summary>
        /// Returns false at the first page that fails, before any page has saved its values.
        /// </summary>
        private bool SetValues()
        {
            // 验证
            foreach (PageBase page in pages)
                if (!page.Validate()) return false;

            // 设置
            foreach (PageBase page in pages)
                page.SetValues();

            App.Core.BambooMsgBox(this, "Note!", "Some options will only take effect after restarting Bamboo.");

            return true;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (SetValues())
                this.Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ButtonApply_Click(object sender, RoutedEventArgs e)
        {
            // The result is ignored, so the window stays open whether or not validation passed.
            SetValues();
        }
    }
}
