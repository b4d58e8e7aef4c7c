/*
 * Implements the host services without any UI: every control and thread query returns false, both
 * invoke methods run the delegate at once on the calling thread and return its result, and Run,
 * SetName and DoEvents do nothing.
 */
using System;


namespace Landero{
	public class DefaultAppEnvironment : IAppEnvironment,IIreHostService,IUIThreadInvoker
	{
		
		public void DisposeObject(IDisposable obj)
		{
			obj.Dispose();
		}

		public bool IsDisposed(ILanderoClass control)
		{
			return false;
		}

		public bool IsControl(Type managedType)
		{
			return false;
		}

		public bool IsControl(object control)
		{
			return false;
		}

		public object InvokeUI(object control, InvokeControlHandler action)
		{
			return action();
		}

		public bool IsUIThread(Type type)
		{
			return false;
		}

		

		public void SetName(object control, PVariableName 名前)
		{
			
		}

		public void DoEvents()
		{
			
		}

		public void Exit()
		{
			// Ends the whole process with exit code 0; control does not return to the caller.
			Environment.Exit(0);
		}

		public void Run(IreHost engine)
		{
		}


		public bool InvokeRequired
		{
			get
			{
				return false;
			}
		}

		


		public object InvokeUIThread(InvokeControlHandler action)
		{
			return action();
		}
	}
}
