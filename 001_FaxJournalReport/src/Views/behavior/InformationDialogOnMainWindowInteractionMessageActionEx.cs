/*
 * Livet message action that shows an InformationMessage's caption and text in a MessageDialog
 * through ShowDialog, passing the application's main window. Messages of any other type are
 * ignored.
 */
using System.Windows;
using Livet.Behaviors.Messaging;
using Livet.Messaging;

namespace FaxJournalReport.Views.behavior
{
	class InformationDialogOnMainWindowInteractionMessageActionEx : InteractionMessageAction<FrameworkElement>
	{
		protected override void InvokeAction(InteractionMessage message)
		{
			var msg = message as InformationMessage;
			if (msg != null)
			{
				new MessageDialog(msg.Caption, msg.Text, Application.Current.MainWindow).ShowDialog();
			}
		}
	}
}
