// Stand-in for System.Windows.Interactivity: Behavior<T> and the attached Interaction.Behaviors
// collection that attaches them, written from what this program calls.
using System.Collections.ObjectModel;
using System.Windows;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
        internal abstract void Attach(DependencyObject associatedObject);

        internal abstract void Detach();
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        internal override void Attach(DependencyObject associatedObject)
        {
            // Attaching again replaces the owner without a check, and an owner that is not a T
            // fails here with InvalidCastException; the library's Behavior throws
            // InvalidOperationException in both cases.
            AssociatedObject = (T)associatedObject;
            OnAttached();
        }

        internal override void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }
    }

    /// <summary>
    /// Attaches each behaviour to the owner as it is added and detaches it as it is removed.
    /// </summary>
    public sealed class BehaviorCollection : Collection<Behavior>
    {
        private readonly DependencyObject _owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }
    }
}
