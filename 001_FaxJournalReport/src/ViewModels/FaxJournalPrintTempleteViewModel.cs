/*
 * Wraps one journal report for a print template. The report's header array and footer are turned
 * into lists of separated key/value items once, in the constructor, and the properties have no
 * setters.
 */
using System.Collections.Generic;
using FaxJournalReport.Models.JournalReport;
using FaxJournalReport.Models.Utilities.KeyAndValueData;

namespace FaxJournalReport.ViewModels
{
	public class FaxJournalPrintTempleteViewModel
	{
		public FaxJournalPrintTempleteViewModel(FaxJournalReportData journalReportData)
		{
			JournalReportData = journalReportData;
			// Both lists are built at construction, so a null report or a null HeaderInfo throws
			// here rather than later, when the template reads the lists.
			HeaderList = CreateSeparatedKeyAndValue.Create(
				journalReportData
				.HeaderInfo
				.HeaderArray);
			FooterList = CreateSeparatedKeyAndValue.Create(
				journalReportData
				.Footer);
		}

		/// <summary>
		/// 処理の結果として得られたレポートのデータ。
		/// </summary>
		public FaxJournalReportData JournalReportData { get; }

		/// <summary>
		/// ヘッダー情報のリスト。
		/// </summary>
		public List<SeparatedKeyAndValueData> HeaderList { get; }

		/// <summary>
		/// フッター情報のリスト。
		/// </summary>
		public List<SeparatedKeyAndValueData> FooterList { get; }
	}
}
