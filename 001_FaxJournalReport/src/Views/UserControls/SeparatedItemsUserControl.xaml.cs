/*
 * Shows a list of key/separator/value entries as three side-by-side columns of text blocks and
 * rebuilds them whenever DataContext changes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FaxJournalReport.Models.Utilities.KeyAndValueData;

namespace FaxJournalReport.Views.UserControls
{
    public partial class SeparatedItemsUserControl : UserControl
    {
        public SeparatedItemsUserControl() {
            InitializeComponent();
        }

        /// <summary>
        /// The panels are cleared first so old rows do not remain. Row n of each panel comes from
        /// entry n, which keeps the columns aligned. Any other DataContext type leaves all three
        /// panels empty.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            KeyPanel.Children.Clear();
            SeparaterPanel.Children.Clear();
            ValuePanel.Children.Clear();

            (DataContext as List<SeparatedKeyAndValueData>)?.ForEach(item => {
                KeyPanel.Children.Add(new TextBlock() { Text = item.Key });
                SeparaterPanel.Children.Add(new TextBlock() { Text = item.Separater });
                ValuePanel.Children.Add(new TextBlock() { Text = item.Value });
            });
        }
    }
}
