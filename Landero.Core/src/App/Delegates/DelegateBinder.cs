/*
 * Adapts a stored handler delegate to an event's delegate type by handing out a bridge that
 * forwards each call to that handler. GetDelegate builds the bridge from BridgeEventHandler as a
 * LanderoEventHandler, a plain EventHandler, or, for any other event type, a delegate of that type
 * bound through Delegate.CreateDelegate. On each call, the bridge picks how to reach the handler
 * from the handler's own type, not the event's.
 */
using System;
using Landero;
using System.Reflection;

namespace App.Delegates
{
    class DelegateBinder
    {
        Type myType, delegateType;
        ILanderoValue bridgeThis;
        Delegate handler;
        MethodInfo invokeMi;

        internal DelegateBinder(Type eventType, ILanderoValue thisO, Delegate del)
        {
            myType = eventType;
            // Kept apart from myType: GetDelegate picks the bridge by the event type, while
            // BridgeEventHandler picks the call path by this handler type.
            delegateType = del.GetType();
            bridgeThis = thisO;
            handler = del;
            invokeMi = delegateType.GetMethod(Resources.StringTable.GetString146());
        }
        internal Delegate GetDelegate()
        {
            if (myType == ScriptEventBinder.LanderoHandlerType)
            {
                return CreateLanderoEventHandler();
            }
            else if (myType == WKTypes.EventHandler)
            {
                return CreateEventHandler();
            }
            else return CreateDelegate(myType);
        }
        EventHandler CreateEventHandler()
        {
            return new EventHandler(BridgeEventHandler);            
        }
        Delegate CreateDelegate(Type delegateTypeArg)
        {
            // Delegate.CreateDelegate throws ArgumentException when the event type's signature
            // cannot bind to BridgeEventHandler's (object, EventArgs) parameters.
            return Delegate.CreateDelegate(delegateTypeArg, this, new EventHandler(BridgeEventHandler).Method);           
        }
        LanderoEventHandler CreateLanderoEventHandler()
        {
            return new LanderoEventHandler(BridgeEventHandler);
        }
        void BridgeEventHandler(object sender, EventArgs e)
        {
            // This branch assumes every argument reaching it is a LanderoEventArgs; any other
            // EventArgs fails the cast.
            if (delegateType == ScriptEventBinder.LanderoHandlerType)
            {
                ((LanderoEventHandler)(object)handler).Invoke(sender, (LanderoEventArgs)(object)e);
            }
            else if (delegateType == WKTypes.EventHandler)
            {
                ((EventHandler)(object)handler).Invoke(sender, e);
            }
           else  invokeMi.Invoke(handler, new object[] { sender, e });
        }
        public ILanderoValue Value
        {
            get { return bridgeThis; }
            set { bridgeThis = value; }
        }
    }
}
