// Stand-in for Livet's triggers and actions (see Livet.cs).
using System;
using System.Windows;
using System.Windows.Interactivity;
using Livet.Messaging;
using Livet.Messaging.Windows;

namespace Livet.Behaviors
{
    /// <summary>
    /// Calls the parameterless method MethodName on MethodTarget.
    /// </summary>
    public class LivetCallMethodAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty MethodTargetProperty = DependencyProperty.Register(
            "MethodTarget", typeof(object), typeof(LivetCallMethodAction));

        public static readonly DependencyProperty MethodNameProperty = DependencyProperty.Register(
            "MethodName", typeof(string), typeof(LivetCallMethodAction));

        public object MethodTarget
        {
            get { return GetValue(MethodTargetProperty); }
            set { SetValue(MethodTargetProperty, value); }
        }

        public string MethodName
        {
            get { return (string)GetValue(MethodNameProperty); }
            set { SetValue(MethodNameProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            MethodTarget?.GetType().GetMethod(MethodName, Type.EmptyTypes)?.Invoke(MethodTarget, null);
        }
    }

    /// <summary>
    /// Disposes the element's DataContext when it is disposable.
    /// </summary>
    public class DataContextDisposeAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            (AssociatedObject.DataContext as IDisposable)?.Dispose();
        }
    }
}

namespace Livet.Behaviors.Messaging
{
    /// <summary>
    /// Runs its actions with each message of its key that its messenger raises, on the UI thread.
    /// </summary>
    public class InteractionMessageTrigger : TriggerBase<FrameworkElement>
    {
        public static readonly DependencyProperty MessengerProperty = DependencyProperty.Register(
            "Messenger", typeof(InteractionMessenger), typeof(InteractionMessageTrigger),
            new PropertyMetadata(null, OnMessengerChanged));

        public static readonly DependencyProperty MessageKeyProperty = DependencyProperty.Register(
            "MessageKey", typeof(string), typeof(InteractionMessageTrigger));

        public InteractionMessenger Messenger
        {
            get { return (InteractionMessenger)GetValue(MessengerProperty); }
            set { SetValue(MessengerProperty, value); }
        }

        public string MessageKey
        {
            get { return (string)GetValue(MessageKeyProperty); }
            set { SetValue(MessageKeyProperty, value); }
        }

        private static void OnMessengerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (InteractionMessageTrigger)d;
            if (e.OldValue is InteractionMessenger oldMessenger)
            {
                oldMessenger.Raised -= trigger.OnRaised;
            }
            if (e.NewValue is InteractionMessenger newMessenger)
            {
                newMessenger.Raised += trigger.OnRaised;
            }
        }

        protected override void OnDetaching()
        {
            if (Messenger != null)
            {
                Messenger.Raised -= OnRaised;
            }
        }

        private void OnRaised(object sender, InteractionMessage message)
        {
            if (message.MessageKey != MessageKey)
            {
                return;
            }
            Dispatcher.Invoke(() =>
            {
                if (AssociatedObject != null)
                {
                    InvokeActions(message);
                }
            });
        }
    }

    public abstract class InteractionMessageAction<T> : TriggerAction<T> where T : DependencyObject
    {
        protected override void Invoke(object parameter)
        {
            if (parameter is InteractionMessage message)
            {
                InvokeAction(message);
            }
        }

        protected abstract void InvokeAction(InteractionMessage message);
    }
}

namespace Livet.Behaviors.Messaging.Windows
{
    /// <summary>
    /// Closes the window that holds its element when it is given a WindowActionMessage whose Action is Close.
    /// </summary>
    public class WindowInteractionMessageAction : InteractionMessageAction<FrameworkElement>
    {
        /// <summary>
        /// Only Close is acted on in this stub; Livet's action also maximizes, minimizes, restores
        /// or activates the window for the matching WindowAction.
        /// </summary>
        protected override void InvokeAction(InteractionMessage message)
        {
            if (message is WindowActionMessage windowMessage && windowMessage.Action == WindowAction.Close)
            {
                Window.GetWindow(AssociatedObject)?.Close();
            }
        }
    }
}
