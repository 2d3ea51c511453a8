/*
 * Depth-first search of the WPF visual tree for the first element whose runtime type is exactly
 * the given type.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace FaxJournalReport.Views.programs
{
    public static class ControlEx
    {
        public static DependencyObject FindControl(this DependencyObject obj, Type controlType) {
            // The type must match exactly, so subclasses of controlType are not found. A null
            // object ends that branch of the search.
            if (obj == null || obj.GetType() == controlType)
            {
                return obj;
            }

            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i).FindControl(controlType);
                if (child != null && child.GetType() == controlType) {
                    return child;
                }
            }

            return null;
        }
    }
}
