/*
 * Toggle button that opens its DropDownContextMenu below itself on click and closes it on the next
 * click. Its checked state is bound to the menu's IsOpen, so it also unchecks when the menu closes
 * by other means.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace FaxJournalReport.Views.parts
{
	public sealed class DropDownMenuButton : ToggleButton
	{
		public DropDownMenuButton()
		{
			// The path goes through this button's own property, so the checked state follows
			// whichever menu is assigned later.
			var binding = new Binding("DropDownContextMenu.IsOpen") { Source = this };
			this.SetBinding(IsCheckedProperty, binding);
		}

		public static readonly DependencyProperty DropDownContextMenuProperty =
			DependencyProperty.Register("DropDownContextMenu",
				typeof(ContextMenu), typeof(DropDownMenuButton),
				new UIPropertyMetadata(null));

		public ContextMenu DropDownContextMenu
		{
			get { return this.GetValue(DropDownContextMenuProperty) as ContextMenu; }
			set { this.SetValue(DropDownContextMenuProperty, value); }
		}

		/// <summary>
		/// base.OnClick is not called, so IsChecked changes only through the binding to the menu's
		/// IsOpen.
		/// </summary>
		protected override void OnClick()
		{
			if (DropDownContextMenu == null)
			{
				return;
			}

			DropDownContextMenu.PlacementTarget = this;
			DropDownContextMenu.Placement = PlacementMode.Bottom;

			DropDownContextMenu.IsOpen = !DropDownContextMenu.IsOpen;
		}
	}
}
