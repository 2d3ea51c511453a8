/*
 * Looks up the transition storyboards stored in a page's style and plays them.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace FaxJournalReport.Views.styles
{
    public static class PageStyleAnimationHelper
    {
        // Animation
        public enum TransitionType
        {
            OnLoadAnimationFromRight,
            OnLoadAnimationFromLeft,
            OnLoadAnimationFromBottom,
            OnTransitionAnimationToRight, 
            OnTransitionAnimationToLeft,
            OnTransitionAnimationToBottom
        }

        /// <summary>
        /// Scans the style's Setters for one on the Template property and returns the first
        /// Storyboard in that template's resources under the enum name, e.g.
        /// "OnLoadAnimationFromRight". Returns null when there is no style or no such resource. The
        /// result is a clone, so caller handlers do not touch the shared resource.
        /// </summary>
        public static Storyboard GetAnimation(this Page page, TransitionType type) { 
            return page.Style?.Setters.Select(s => s as Setter).
                Where(s => s != null).
                Where(s=>s.Property.Name == "Template").
                Select(s => s.Value as ControlTemplate).
                Where(t => t.Resources.Contains(type.ToString())).
                Select(t => t.Resources[type.ToString()] as Storyboard).
                FirstOrDefault(animation => animation != null)?.Clone();
        }

        public static void BeginTransitAnimation(this Page page, TransitionType type) {
            page.GetAnimation(type)?.Begin(page);
        }
    }
}
