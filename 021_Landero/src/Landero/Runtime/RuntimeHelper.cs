namespace Landero.Runtime
{
	using System;
	using System.Reflection;
	using System.Collections.Generic;

	using Landero.Model;
	using Landero.Model.Phrase;
	using Landero.TypeModel;
	using Landero.RuntimeModel;

	public class RuntimeHelper
	{
		ScriptEngine engine;
		LanderoFile file;

		public RuntimeHelper( LanderoFile rdr )
		{
			file = rdr;

			// 次に<スクリプト実行エンジン　と　とされる　もの>を存在させる
			engine = new ScriptEngine( rdr );
			// The variable area must be initialised before any instance is created or method
			// invoked through this engine.
			engine.InitVariableArea();
		}

		public void Import( Assembly assembly, string filename )
		{
			engine.Import( assembly, filename );
		}

		public PObject CreateInstance( string typename )
		{
			var con = file.GetConstruct( typename );
			if ( con != null )
				return con.CreateInstance( engine, false, engine.GlobalScope, new ILanderoValue[0] );
			throw new ArgumentException( "見つかりません", typename );
		}

		public object Invoke( PObject obj, string methodName, object[] parameters )
		{
			if ( obj is PObjectConstruct )
			{
				var c = obj as PObjectConstruct;
				IList<PMethodInfo> mtds;
				if ( c.LanderoType.IsInstanceMethod( methodName, out mtds ) )
				{
					// Only the first overload found is called; parameters are not matched against
					// the signatures.
					return c.InvokeMethod( mtds[0], parameters );
				}
				// Error number 1 is raised when the object has no instance method with this name.
				throw new LanderoException( 1, new object[0] );
			}
			else
				throw new LanderoException( "" );
		}

		public ScriptEngine Engine
		{
			get { return engine; }
		}
	}
}
