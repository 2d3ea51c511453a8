// Stand-in for System.Windows.Interactivity: behaviors, triggers and actions attached to an element
// through the Interaction.Triggers and Interaction.Behaviors collections.
using System.Collections.Specialized;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public static class Interaction
    {
        // The collections are held in attached properties, so the items get the element as their
        // inheritance context and bindings on them resolve against its DataContext.
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(OnCollectionChanged));

        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(OnCollectionChanged));

        public static TriggerCollection GetTriggers(DependencyObject obj) => GetCollection<TriggerCollection>(obj, TriggersProperty);

        public static BehaviorCollection GetBehaviors(DependencyObject obj) => GetCollection<BehaviorCollection>(obj, BehaviorsProperty);

        private static T GetCollection<T>(DependencyObject obj, DependencyProperty property) where T : class, new()
        {
            var collection = obj.GetValue(property) as T;
            if (collection == null)
            {
                collection = new T();
                obj.SetValue(property, collection);
            }
            return collection;
        }

        private static void OnCollectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (e.OldValue as IAttachedObject)?.Detach();
            (e.NewValue as IAttachedObject)?.Attach(obj);
        }
    }

    /// <summary>
    /// Attaches each item to the collection's element, including items added after the collection
    /// itself was attached, and detaches removed ones.
    /// </summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject where T : DependencyObject, IAttachedObject
    {
        protected AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnItemsChanged;
        }

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            foreach (var item in this)
            {
                item.Attach(dependencyObject);
            }
        }

        public void Detach()
        {
            foreach (var item in this)
            {
                item.Detach();
            }
            AssociatedObject = null;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    item.Detach();
                }
            }
            if (e.NewItems != null && AssociatedObject != null)
            {
                foreach (T item in e.NewItems)
                {
                    item.Attach(AssociatedObject);
                }
            }
        }
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore() => new TriggerCollection();
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
    }

    /// <summary>
    /// Base of the attached objects: a Freezable that knows the element it is attached to.
    /// </summary>
    public abstract class AttachedObject : Freezable, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }

        /// <summary>
        /// In this stub, Attach replaces the element without a check; the library's Attach throws
        /// InvalidOperationException when the object is already attached to a different element.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            OnAttachedCore();
        }

        public void Detach()
        {
            OnDetachingCore();
            AssociatedObject = null;
        }

        internal virtual void OnAttachedCore() => OnAttached();

        internal virtual void OnDetachingCore() => OnDetaching();

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior : AttachedObject
    {
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public abstract class TriggerAction : AttachedObject
    {
        /// <summary>
        /// This stub always calls Invoke; the library's TriggerAction skips Invoke while IsEnabled
        /// is false.
        /// </summary>
        internal void CallInvoke(object parameter) => Invoke(parameter);

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachedObject
    {
        private static readonly DependencyProperty ActionsProperty = DependencyProperty.Register(
            "ShadowActions", typeof(TriggerActionCollection), typeof(TriggerBase));

        protected TriggerBase()
        {
            SetValue(ActionsProperty, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

        internal override void OnAttachedCore()
        {
            Actions.Attach(AssociatedObject);
            OnAttached();
        }

        internal override void OnDetachingCore()
        {
            OnDetaching();
            Actions.Detach();
        }

        /// <summary>
        /// This stub runs the actions straight away; the library's trigger first raises
        /// PreviewInvoke, whose handlers can cancel them.
        /// </summary>
        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>
    /// Runs its actions each time the element raises the named event; an event that the element
    /// does not have attaches nothing.
    /// </summary>
    public class EventTrigger : TriggerBase<DependencyObject>
    {
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
            "EventName", typeof(string), typeof(EventTrigger), new PropertyMetadata("Loaded"));

        private Delegate _Handler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        protected override void OnAttached()
        {
            var eventInfo = AssociatedObject.GetType().GetEvent(EventName);
            if (eventInfo == null)
            {
                return;
            }
            var onEvent = typeof(EventTrigger).GetMethod(nameof(OnEvent), Reflection.BindingFlags.NonPublic | Reflection.BindingFlags.Instance);
            _Handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, onEvent);
            eventInfo.AddEventHandler(AssociatedObject, _Handler);
        }

        protected override void OnDetaching()
        {
            if (_Handler != null)
            {
                AssociatedObject.GetType().GetEvent(EventName).RemoveEventHandler(AssociatedObject, _Handler);
                _Handler = null;
            }
        }

        private void OnEvent(object sender, EventArgs e) => InvokeActions(e);
    }
}
