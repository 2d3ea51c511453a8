// Stand-in for the Livet MVVM library: view model bases, the UI dispatcher, interaction messages
// and the triggers and actions that the views use.
using System;
using System.ComponentModel;
using System.Windows.Markup;
using System.Windows.Threading;

[assembly: XmlnsDefinition("http://schemas.livet-mvvm.net/2011/wpf", "Livet.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.livet-mvvm.net/2011/wpf", "Livet.Behaviors.Messaging")]
[assembly: XmlnsDefinition("http://schemas.livet-mvvm.net/2011/wpf", "Livet.Behaviors.Messaging.Windows")]

namespace Livet
{
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class ViewModel : NotificationObject, IDisposable
    {
        public Messaging.InteractionMessenger Messenger { get; } = new Messaging.InteractionMessenger();

        /// <summary>
        /// Dispose does nothing in this stub, whereas Livet's ViewModel disposes its
        /// CompositeDisposable.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    public static class DispatcherHelper
    {
        public static Dispatcher UIDispatcher { get; set; }
    }
}

namespace Livet.Messaging
{
    public class InteractionMessage
    {
        public InteractionMessage(string messageKey)
        {
            MessageKey = messageKey;
        }

        public string MessageKey { get; }
    }

    public class InformationMessage : InteractionMessage
    {
        public InformationMessage(string text, string caption, string messageKey) : base(messageKey)
        {
            Text = text;
            Caption = caption;
        }

        public string Text { get; }

        public string Caption { get; }
    }

    /// <summary>
    /// Hands each raised message to the triggers that listen to this messenger.
    /// </summary>
    public class InteractionMessenger
    {
        internal event EventHandler<InteractionMessage> Raised;

        public void Raise(InteractionMessage message)
        {
            Raised?.Invoke(this, message);
        }
    }
}

namespace Livet.Messaging.Windows
{
    public enum WindowAction
    {
        /// <summary>
        /// Only Close exists in this stub; Livet's WindowAction also has Maximize, Minimize, Normal
        /// and Active.
        /// </summary>
        Close,
    }

    public class WindowActionMessage : InteractionMessage
    {
        public WindowActionMessage(WindowAction action, string messageKey) : base(messageKey)
        {
            Action = action;
        }

        public WindowAction Action { get; }
    }
}
