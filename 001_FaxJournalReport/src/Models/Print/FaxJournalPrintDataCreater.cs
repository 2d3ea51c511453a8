/*
 * Builds a printable FixedDocument from a journal report at a given page size. A template view is
 * laid out once to learn how many pages the report needs and how they split. Each page then gets
 * its own new template view, moved to that page's slice and placed on a FixedPage of the same
 * size. Pages are added in order, and a page count of zero yields an empty document.
 */
using FaxJournalReport.Models.JournalReport;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace FaxJournalReport.Models.Print
{
    public class FaxJournalPrintDataCreater
    {
        public static FixedDocument Create(FaxJournalReportData report, Size pageSize)
        {
            var data = new ViewModels.FaxJournalPrintTempleteViewModel(report);
            var templete = new Views.FaxJournalPrintTemplete(data, pageSize);


            var pageInfo = templete.GetPrintPageInformation();

            var doc = new FixedDocument();
            Enumerable.Range(0, pageInfo.PageCount).Select(pageNum => GetPageContent(data, pageSize, pageNum, pageInfo))
                  .ForEach(pageContent => doc.Pages.Add(pageContent));


            return doc;
        }

        private static PageContent GetPageContent(ViewModels.FaxJournalPrintTempleteViewModel report, Size pageSize, int pageNumber, Views.FaxJournalPrintTemplete.PrintPageInformation printPageInfo)
        {
            // A fresh view per page is needed because a WPF element can have only one parent, and
            // each FixedPage takes its child.
            var view = new Views.FaxJournalPrintTemplete(report, pageSize);
            //再レイアウティングを行う
            view.SetPage(pageNumber, printPageInfo);
            
            var page = new FixedPage()
            {
                Height = pageSize.Height,
                Width = pageSize.Width
            };
            page.Children.Add(view);
            var pageContent = new PageContent();
            pageContent.Child = page;


            return pageContent;
        }

    }
}
