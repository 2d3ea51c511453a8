/*
 * Plays a page's exit storyboard and moves forward or back through the navigation manager only
 * once it completes, so the animation is visible before the page changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FaxJournalReport.Views.programs;

namespace FaxJournalReport.Views.styles
{
    public static class TransitionHelper
    {
        // page遷移
        public static void BeginTransitAnimationNextPage(this Page page, PageStyleAnimationHelper.TransitionType type, Page nextPage, PageNavigationManager navigation) {
            Storyboard animation = page.GetAnimation(type);

            // When the style has no storyboard for this type, the method returns and no navigation
            // happens.
            if (animation == null) {
                return;
            }

            animation.Completed += (s, e) => {
                navigation.NavigateTo(nextPage);
            };

            animation.Begin(page);
        }

        // page遷移・Back
        public static void BeginTransitAnimationGoBack(this Page page, PageStyleAnimationHelper.TransitionType type, PageNavigationManager navigation) {
            Storyboard animation = page.GetAnimation(type);
            if (animation == null) {
                return;
            }

            // The handler is added to the clone returned by GetAnimation, so each call attaches
            // exactly one handler to its own copy.
            animation.Completed += (s, e) => {
                navigation.GoBack();
            };

            animation.Begin(page);
        }
    }
}
