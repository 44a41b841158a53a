// Stand-in for the Microsoft.Xaml.Behaviors.Wpf library, which is not served here; written from this
// project's callers only (StorageSharingSettingView: EventName="Loaded").
using System;
using System.Reflection;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Fires when the element it is attached to raises the event named by EventName (a CLR event,
    /// which includes the CLR wrappers of routed events such as Loaded), passing the event arguments
    /// to its actions.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        private static readonly MethodInfo OnEventMethod =
            typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);

        private string eventName;
        private DependencyObject hookedSource;
        private EventInfo hookedEvent;
        private Delegate handler;

        /// <summary>The name of the associated element's event that fires the trigger.</summary>
        public string EventName
        {
            get => eventName;
            set
            {
                if (eventName == value)
                {
                    return;
                }

                Unhook();
                eventName = value;
                Hook();
            }
        }

        protected override void OnAttached() => Hook();

        protected override void OnDetaching() => Unhook();

        private void Hook()
        {
            var source = AssociatedObject;
            if (source == null || string.IsNullOrEmpty(eventName))
            {
                return;
            }

            var eventInfo = source.GetType().GetEvent(eventName)
                ?? throw new InvalidOperationException($"{source.GetType().Name} has no event named '{eventName}'.");
            // The handler takes (object, EventArgs), which any event of the (sender, args) pattern accepts.
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, OnEventMethod);
            eventInfo.AddEventHandler(source, handler);
            hookedSource = source;
            hookedEvent = eventInfo;
        }

        private void Unhook()
        {
            if (hookedEvent == null)
            {
                return;
            }

            hookedEvent.RemoveEventHandler(hookedSource, handler);
            hookedSource = null;
            hookedEvent = null;
            handler = null;
        }

        private void OnEvent(object sender, EventArgs e) => InvokeActions(e);
    }
}
