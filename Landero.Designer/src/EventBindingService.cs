/*
 * Binds designer events to procedure names: for each event the property grid gets a string
 * property whose value is read from and written to a per-component table, keyed by the component
 * behind a site, so a grid wrapper and the component it stands for share one entry. Writes go
 * through the component change service when the component is sited. ShowCode for a component and
 * event looks up the bound name and raises CreateEventCode for the host to write the procedure.
 * The parameterless and line-number ShowCode overloads do nothing and report false.
 */
namespace Landero.Designer
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;

    /// <summary>
    /// Shows the components' events in the property grid as properties whose value is the name
    /// of the event procedure, and asks the host, through CreateEventCode, to write that
    /// procedure.
    /// </summary>
    public class EventBindingService : IEventBindingService
    {
        /// <summary>
        /// Procedure names bound so far, per component and event name.
        /// </summary>
        private readonly Dictionary<IComponent, Dictionary<string, string>> m_bindings = new Dictionary<IComponent, Dictionary<string, string>>();

        /// <summary>
        /// イベントのコードの作成が要求されたときに発生します。
        /// </summary>
        public event EventHandler<CreateEventCodeEventArgs> CreateEventCode;

        /// <summary>
        /// The grid's wrapper objects share the site of the component they stand for; the site's
        /// component is the one the procedure belongs to.
        /// </summary>
        private static IComponent GetTarget(IComponent component)
        {
            // CustomObject returns its designed component's site, so Site.Component resolves a
            // wrapper to that component; a component without a site keys the table by itself.
            if (component.Site != null && component.Site.Component != null)
            {
                return component.Site.Component;
            }
            return component;
        }

        /// <summary>
        /// Names the procedure as a Landero event procedure is headed: "部品名が事象名".
        /// </summary>
        public string CreateUniqueMethodName(IComponent component, EventDescriptor e)
        {
            // For example, a component sited as "ボタン1" with an event "Click" gives "ボタン1がClick";
            // an unsited component falls back to its type name.
            string name = (component.Site != null) ? component.Site.Name : component.GetType().Name;
            return name + "が" + e.Name;
        }

        public ICollection GetCompatibleMethods(EventDescriptor e)
        {
            // Gathers the names bound to any event of the same name on any component, each name
            // once, in the order first met; matching is by event name alone.
            List<string> names = new List<string>();
            foreach (Dictionary<string, string> events in this.m_bindings.Values)
            {
                string name;
                if (events.TryGetValue(e.Name, out name) && !names.Contains(name))
                {
                    names.Add(name);
                }
            }
            return names;
        }

        public EventDescriptor GetEvent(PropertyDescriptor property)
        {
            EventPropertyDescriptor descriptor = property as EventPropertyDescriptor;
            return (descriptor != null) ? descriptor.Event : null;
        }

        public PropertyDescriptorCollection GetEventProperties(EventDescriptorCollection events)
        {
            // One property per event, in the events' order; the collection is created read-only.
            PropertyDescriptor[] properties = new PropertyDescriptor[events.Count];
            for (int i = 0; i < events.Count; i++)
            {
                properties[i] = this.GetEventProperty(events[i]);
            }
            return new PropertyDescriptorCollection(properties, true);
        }

        public PropertyDescriptor GetEventProperty(EventDescriptor e)
        {
            return new EventPropertyDescriptor(this, e);
        }

        public bool ShowCode()
        {
            return false;
        }

        public bool ShowCode(int lineNumber)
        {
            return false;
        }

        public bool ShowCode(IComponent component, EventDescriptor e)
        {
            // Goes through GetTarget, so passing the wrapper or the designed component finds the
            // same binding.
            string name = this.GetProcedureName(component, e.Name);
            // With no bound name, or no handler subscribed, nothing is raised and the grid is told
            // no code was shown.
            if (name == null || this.CreateEventCode == null)
            {
                return false;
            }
            // The handler gets the site's component, not the grid wrapper.
            this.CreateEventCode(this, new CreateEventCodeEventArgs(GetTarget(component), e, name));
            return true;
        }

        private string GetProcedureName(IComponent component, string eventName)
        {
            Dictionary<string, string> events;
            string name;
            // Null when the component has no bindings yet or this event is not bound.
            if (this.m_bindings.TryGetValue(GetTarget(component), out events) && events.TryGetValue(eventName, out name))
            {
                return name;
            }
            return null;
        }

        /// <summary>
        /// An empty or null name removes the binding.
        /// </summary>
        private void SetProcedureName(IComponent component, string eventName, string name)
        {
            IComponent target = GetTarget(component);
            Dictionary<string, string> events;
            // The inner table is created even when the call only removes a name.
            if (!this.m_bindings.TryGetValue(target, out events))
            {
                events = new Dictionary<string, string>();
                this.m_bindings.Add(target, events);
            }
            // Removing an event that was never bound is a no-op.
            if (string.IsNullOrEmpty(name))
            {
                events.Remove(eventName);
            }
            else
            {
                events[eventName] = name;
            }
        }

        /// <summary>
        /// One event shown as a text property holding the procedure name.
        /// </summary>
        private class EventPropertyDescriptor : PropertyDescriptor
        {
            private readonly EventBindingService m_service;
            private readonly EventDescriptor m_event;

            /// <summary>
            /// No attributes are passed, so the property carries none beyond what
            /// PropertyDescriptor adds itself.
            /// </summary>
            public EventPropertyDescriptor(EventBindingService service, EventDescriptor e) : base(e.Name, null)
            {
                this.m_service = service;
                this.m_event = e;
            }

            public EventDescriptor Event
            {
                get
                {
                    return this.m_event;
                }
            }

            public override Type ComponentType
            {
                get
                {
                    // Reports the component type the event is declared for.
                    return this.m_event.ComponentType;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            public override Type PropertyType
            {
                get
                {
                    return typeof(string);
                }
            }

            public override bool CanResetValue(object component)
            {
                // Reset is offered only while a name is bound; ResetValue passes null, which
                // removes the binding.
                return this.GetValue(component) != null;
            }

            public override object GetValue(object component)
            {
                IComponent target = component as IComponent;
                // A non-component object reads as unbound.
                return (target != null) ? this.m_service.GetProcedureName(target, this.m_event.Name) : null;
            }

            public override void ResetValue(object component)
            {
                this.SetValue(component, null);
            }

            /// <summary>
            /// The change goes through the component change service, so it can be undone.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                IComponent target = component as IComponent;
                if (target == null)
                {
                    return;
                }
                // Without a site no change notifications are sent, but the binding is still
                // stored.
                IComponentChangeService changeService = null;
                if (target.Site != null)
                {
                    changeService = (IComponentChangeService) target.Site.GetService(typeof(IComponentChangeService));
                }
                // Read before the change so OnComponentChanged can report both the old and new
                // names to undo.
                object oldValue = this.GetValue(component);
                if (changeService != null)
                {
                    // Changing before and Changed after the write bracket the update so the change
                    // can be recorded and undone.
                    changeService.OnComponentChanging(target, this);
                }
                // A value that is not a string becomes null here and so removes the binding, as
                // does an empty string.
                this.m_service.SetProcedureName(target, this.m_event.Name, value as string);
                if (changeService != null)
                {
                    changeService.OnComponentChanged(target, this, oldValue, value);
                }
            }

            public override bool ShouldSerializeValue(object component)
            {
                // Only bound events are written out; an unbound event has nothing to serialize.
                return this.GetValue(component) != null;
            }
        }
    }
}
