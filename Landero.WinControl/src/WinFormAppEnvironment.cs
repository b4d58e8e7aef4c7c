/*
 * Connects the script engine to WinForms: it tells controls apart from other objects, runs work on
 * the thread that owns a control, disposes and names controls, and runs the message loop.
 * uiThreadObject is the control whose thread is treated as the UI thread, and InvokeUIThread
 * marshals calls onto it. Run starts a loop only while FormManageService holds windows, and the
 * loop ends through QualetroApplicationContext.
 */
using System;
using System.Windows.Forms;
using Landero;

namespace Landero
{
	public class WinFormAppEnvironment : IAppEnvironment,IIreHostService, IUIThreadInvoker
	{
		private Control uiThreadObject;

		public WinFormAppEnvironment( Control invokeForm )
		{
			uiThreadObject = invokeForm;
		}

		public WinFormAppEnvironment()
		{
			uiThreadObject = new Form();
			// Reading Handle creates the window handle on the current thread, which is what Invoke
			// needs to marshal calls back to this thread.
			var handle = uiThreadObject.Handle;
		}

		public bool IsUIThread( Type type )
		{
			return typeof( DataObject ) == type;
		}

		public bool IsControl( object control )
		{
			return control is Control;
		}

		public bool IsControl( Type managedType )
		{
			return typeof( Control ).IsAssignableFrom( managedType );
		}

		public void DisposeObject( IDisposable obj )
		{
			if( IsControl( obj ) )
			{
				// Controls are disposed through the UI thread; other objects are disposed on the
				// calling thread.
				InvokeUIThread( delegate()
				{
					obj.Dispose();
					return null;
				} );

			}
			else
			{
				obj.Dispose();
			}
		}

		public bool IsDisposed( ILanderoClass control )
		{
			return IsControl( control ) && ( ( Control )control ).IsDisposed;
		}

		public void SetName( object baseObject, PVariableName 名前 )
		{
			if( IsControl( baseObject ) )
			{
				Control control = baseObject as Control;
				// A sited control gets its name through the site; otherwise the control's own Name
				// is set.
				if( control.Site != null )
				{
					control.Site.Name = ( string )名前;
				}
				else
				{
					control.Name = ( string )名前;
				}
			}
		}

		public object InvokeUI( object control, InvokeControlHandler action )
		{
			return InvokeControl( control, action );
		}

		public void DoEvents()
		{
			try
			{
				Application.DoEvents();
			}
			catch( AccessViolationException )
			{
			}
		}

		public void Exit()
		{
			Application.Exit();
		}

		public void Run( IreHost engine )
		{
			// The message loop runs while the script has windows; closing the last one stops the
			// engine, whose finalize action ends the loop.
			var windows = engine.GetSerivce<Landero.WinControl.FormManageService>();
			if( windows != null && windows.fWindows.Count > 0 )
				new QualetroApplicationContext( (ScriptEngine)engine ).Run();
		}

		public static void Activate()
		{
			ScriptEngine.EngineEnvironment = new WinFormAppEnvironment();
		}

		public object InvokeUIThread( InvokeControlHandler action )
		{
			object result;
			// On another thread the action goes through Invoke on uiThreadObject; null is returned
			// if that control was already disposed or is disposed during the call.
			if( uiThreadObject.InvokeRequired )
			{
				if( uiThreadObject.IsDisposed )
				{
					return null;
				}

				try
				{
					result = uiThreadObject.Invoke( action );
				}
				catch( ObjectDisposedException )
				{
					result = null;
				}
			}
			else
			{
				return action();
			}
			return result;
		}

		public bool InvokeRequired
		{
			get { return uiThreadObject.IsHandleCreated; }
		}

		internal static object InvokeControl( object control, InvokeControlHandler handler )
		{
			Control javelControl = control as Control;
			if( javelControl == null )
				return null;

			// Without a handle, Invoke cannot marshal, so the handler runs on the current thread.
			if( javelControl.IsHandleCreated == false )
				return handler();

			return javelControl.Invoke( handler );
		}
	}
}
