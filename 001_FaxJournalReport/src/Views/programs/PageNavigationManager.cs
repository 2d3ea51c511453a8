/*
 * Wraps a WPF NavigationService and keeps its own stack of the pages pushed through NavigateTo.
 * Before each forward or back move it records the type of the page that was on top.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace FaxJournalReport.Views.programs
{
    public class PageNavigationManager
    {
        private NavigationService _NavigationService { get; }
        private Stack<Page> PageList { get; } = new Stack<Page>();
        private Type BeforePageClassType { get; set; }

        public PageNavigationManager(NavigationService service) {
            _NavigationService = service;
        }

        public void NavigateTo(Page page) {
            RenewBeforePageClassType();

            PageList.Push(page);
            _NavigationService?.Navigate(page);
        }

        public void GoBack() {
            RenewBeforePageClassType();

            _NavigationService?.GoBack();

            // GoBack needs an earlier NavigateTo, because popping an empty stack throws
            // InvalidOperationException. The pop still happens when the wrapped service is null.
            PageList.Pop();
        }

        public Type GetBeforePageClassType()
        {
            return BeforePageClassType;
        }

        private void RenewBeforePageClassType() {
            BeforePageClassType = PageList.Count > 0
                ? PageList.Peek().GetType()
                : null;
        }
    }
}
