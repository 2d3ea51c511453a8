/*
 * Splits the fax journal table into printed pages and lays out one page at a time.
 * GetPrintPageInformation first measures the header and one data row in two scratch grids. From
 * those heights it works out how many rows fit on a page and how many pages are needed. SetPage
 * then binds that page's slice of rows to the print grid. It lays the grid out and stretches the
 * user-name column to fill the leftover width. Callers must call GetPrintPageInformation first and
 * pass its result to SetPage with a page number below PageCount.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using FaxJournalReport.Models.Utilities;
using FaxJournalReport.ViewModels;

namespace FaxJournalReport.Views
{
    public partial class FaxJournalPrintTemplete : UserControl
    {
        public FaxJournalPrintTemplete()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model, size and table are set before InitializeComponent, so the XAML is built
        /// with its data context and page size already in place.
        /// </summary>
        public FaxJournalPrintTemplete(FaxJournalPrintTempleteViewModel vm, Size pageSize)
        {
            DataContext = vm;
            Width = pageSize.Width;
            Height = pageSize.Height;
            FaxJournalReportDataTable = vm.JournalReportData.FaxRecordDataTable;
            InitializeComponent();
        }

        /// <summary>
        /// Rows per page is the floor of the height left after header, footer and table header,
        /// divided by one row's height. The page count is a ceiling division. Example: root height
        /// 1000, header 100, footer 50, table header 30 and row height 20 give 820 / 20 = 41 rows.
        /// With 100 rows that makes (100 + 40) / 41 = 3 pages.
        /// </summary>
        public PrintPageInformation GetPrintPageInformation()
        {
            var faxJournalReportTableSize = GetDataGridSize();
            // A zero row height means the table has no rows; this yields one page holding no
            // items.
            if (faxJournalReportTableSize.OneRowHeight == 0)
            {
                return new PrintPageInformation(1, 0);
            }

            double rootHeaderHegiht = MeasureHeight(Header);
            double rootFooterHegiht = MeasureHeight(Footer);
            int dataRowCountPerPageByOne = (int)((RootSize.Height - rootHeaderHegiht - rootFooterHegiht - faxJournalReportTableSize.HeaderHeight) / faxJournalReportTableSize.OneRowHeight);
            return new PrintPageInformation(
                (FaxJournalReportDataTable.Rows.Count + dataRowCountPerPageByOne - 1) / dataRowCountPerPageByOne,
                dataRowCountPerPageByOne);
        }

        public void SetPage(int pageNum, PrintPageInformation printPageInfo)
        {
            // Page numbers are zero-based, so PageCount itself is already out of range.
            if (pageNum >= printPageInfo.PageCount)
            {
                throw new Exception();
            }

            int startIndex = pageNum * printPageInfo.ItemsCountPerPage;
            // The last page takes only the rows left over. With 100 rows and 41 per page, page 2
            // starts at 82, and 82 + 41 is not below 100, so count is 18.
            int count = startIndex + printPageInfo.ItemsCountPerPage < FaxJournalReportDataTable.Rows.Count ?
                printPageInfo.ItemsCountPerPage : FaxJournalReportDataTable.Rows.Count - startIndex;

            var readOnlyDataTable = DataTableHelper.CopyEX(FaxJournalReportDataTable, startIndex, count);
            FaxJournalReportPrintDataGrid.ColumnWidth = DataGridLength.Auto;
            FaxJournalReportPrintDataGrid.ItemsSource = readOnlyDataTable.DefaultView;

            // Measuring and laying out here gives the auto-width columns their desired widths,
            // which the next step reads.
            Measure(new Size(Width, Height));
            UpdateLayout();

            if (FaxJournalReportPrintDataGrid.Columns.Count > User_Name_Column_Index)
            {
                double userNameColumnWidth = FaxJournalReportPrintDataGrid.Columns
                   .Where((c, i) => i != User_Name_Column_Index)
                   .Sum(c => c.Width.DesiredValue);

                // The user-name column takes whatever width the other columns leave, less 1, so
                // the grid spans the printable width.
                FaxJournalReportPrintDataGrid.Columns[User_Name_Column_Index].Width = this.RootSize.Width - 1 - userNameColumnWidth;
            }
            // A second layout pass applies the new column width.
            UpdateLayout();
        }

        /// <summary>
        /// Recomputed on every read, so it follows the current Width, Height and Root margins.
        /// </summary>
        private Size RootSize
        {
            get
            {
                return CalculateRootSize();
            }
        }

        private DataTable FaxJournalReportDataTable { get; }

        private Size CalculateRootSize()
        {
            return new Size(
                Width - this.Root.Margin.Left - this.Root.Margin.Right,
                Height - this.Root.Margin.Top - this.Root.Margin.Bottom);
        }

        /// <summary>
        /// The header height comes from a grid bound to a copy of the table with no rows. The row
        /// height is the extra height after one row is added in a second grid.
        /// </summary>
        private FaxJournalReportTableSize GetDataGridSize()
        {
            DataTable headerOnlyDataTable = FaxJournalReportDataTable.Copy();
            headerOnlyDataTable.Rows.Clear();
            FaxJournalReportPrintDataGrid_TEMP1.ItemsSource = headerOnlyDataTable.DefaultView;
            double headerHeight = MeasureHeight(FaxJournalReportPrintDataGrid_TEMP1);
            if (FaxJournalReportDataTable.Rows.Count == 0)
            {
                return new FaxJournalReportTableSize
                {
                    HeaderHeight = headerHeight,
                    OneRowHeight = 0
                };
            }

            DataTable headerAndOnePageDataTable = headerOnlyDataTable.Copy();
            var rows = headerAndOnePageDataTable.Rows;
            // Only the first row is measured, so every page is sized from its height. Its cells
            // are copied as they are, as the printed pages copy theirs.
            rows.Add(FaxJournalReportDataTable.Rows[0].ItemArray);
            FaxJournalReportPrintDataGrid_TEMP2.ItemsSource = headerAndOnePageDataTable.DefaultView;

            double headerAndOnePageHeight = MeasureHeight(FaxJournalReportPrintDataGrid_TEMP2);
            double oneDataRowHeight = headerAndOnePageHeight - headerHeight;
            return new FaxJournalReportTableSize
            {
                HeaderHeight = headerHeight,
                OneRowHeight = oneDataRowHeight
            };
        }

        /// <summary>
        /// Measures against the printable area as the available size and returns the desired
        /// height.
        /// </summary>
        private double MeasureHeight(FrameworkElement element)
        {
            element.Measure(this.RootSize);
            return element.DesiredSize.Height;
        }

        /// <summary>
        /// Zero-based index of the column that is stretched in SetPage.
        /// </summary>
        private const int User_Name_Column_Index = 3;

        /// <summary>
        /// Page count and rows per page, as worked out by GetPrintPageInformation and used by
        /// SetPage.
        /// </summary>
        public class PrintPageInformation
        {
            public PrintPageInformation(int pageCount, int itemsCountPerPage)
            {
                this.PageCount = pageCount;
                this.ItemsCountPerPage = itemsCountPerPage;
            }

            public int PageCount { get; }

            public int ItemsCountPerPage { get; }
        }

        private struct FaxJournalReportTableSize
        {
            public double HeaderHeight;
            public double OneRowHeight;
        }
    }
}
