/*
 * Code-behind for a data-grid user control; it only loads the content defined in XAML.
 */
using System.Windows.Controls;

namespace FaxJournalReport.Views.UserControls
{
    public partial class SeparatedDataGridUserControl : UserControl
    {
        public SeparatedDataGridUserControl()
        {
            InitializeComponent();
        }
    }
}
