/*
 * Extension methods on DataTable: lazy enumeration of rows and columns as typed sequences, and a
 * copy that holds only a contiguous run of rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace FaxJournalReport.Models.Utilities
{
    public static class DataTableHelper
    {

        public static IEnumerable<DataRow> EnumrateRows(this DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                yield return row;
            }
        }

        public static IEnumerable<DataColumn> EnumrateColumns(this DataTable table)
        {
            foreach (DataColumn column in table.Columns)
            {
                yield return column;
            }
        }


        public static DataTable CopyEX(this DataTable table, int startRowIndex, int count)
        {

            // Copy brings structure and rows; the rows are then cleared so only the structure
            // remains to receive the selected range.
            var tableTemp = table.Copy();
            tableTemp.Rows.Clear();

            // GetRange throws unless startRowIndex and count are non-negative and fit within the
            // row count. For example, start 10 and count 5 copy rows 10 to 14 as new rows built
            // from their values.
            table.EnumrateRows()
                .ToList()
                .GetRange(startRowIndex, count)
                .Select(row => row.ItemArray)
                .ForEach(rowData => tableTemp.Rows.Add(rowData));


            return tableTemp;

        }


    }
}
