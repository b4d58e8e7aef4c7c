namespace Landero
{
	using System;
	using System.Reflection;
	using System.Collections.Generic;

	using Landero.Model;
	using Landero.TypeModel;
	using Landero.RuntimeModel;

	/// <summary>
	/// The script behind a library compiled from it: the library's wrapper types hold one helper
	/// (made from the script file) and reach the script objects, their members and procedures
	/// through it.
	/// </summary>
	public partial class RuntimeHelper
	{
		ScriptEngine engine;
		LanderoFile file;

		public RuntimeHelper( LanderoFile rdr )
		{
			file = rdr;

			// 次に<スクリプト実行エンジン　と　とされる　もの>を存在させる
			engine = new ScriptEngine();
			// The main object (the variable area) must exist before any instance is created or
			// method invoked through this engine.
			engine.Start( rdr, null );
		}

		public IPObject CreateInstance( string typename )
		{
			var con = file.GetConstruct( typename );
			if ( con != null )
				return con.CreateInstance( engine, false, engine.RootObject.GetScope(), new ILanderoValue[0] );
			throw new ArgumentException( "見つかりません", typename );
		}

		/// <summary>Calls the procedure of the object's type that has this signature (Procedure.GetSignature).</summary>
		public object Invoke( IPObject obj, string methodName, object[] parameters )
		{
			if ( obj is PObjectConstruct )
			{
				var c = obj as PObjectConstruct;
				foreach ( 手順定義 method in c.LanderoType.Methods )
				{
					if ( method.GetSignature( false ) == methodName )
					{
						var result = c.LanderoType.CallMethod( c, method, c.GetScope(), ToValues( parameters ) );
						return ToManaged( result, result == null ? null : result.LanderoType );
					}
				}
				// Error number 1 is raised when the object has no instance method with this name.
				throw new LanderoException( 1, new object[0] );
			}
			else
				throw new LanderoException( "" );
		}

		/// <summary>Reads a property of a script object (as the managed type the library declares for it).</summary>
		public object GetValue( IPObject obj, string name )
		{
			IPPropertyInfo property = GetProperty( obj, name );
			return ToManaged( obj.LanderoType.GetPropertyValue( obj, property, ScopeOf( obj ) ), property.ValueType );
		}

		public void SetValue( IPObject obj, string name, object value )
		{
			obj.LanderoType.SetPropertyValue( obj, GetProperty( obj, name ), PConverter.CreateValue( value ), ScopeOf( obj ) );
		}

		/// <summary>Reads a field of a script object.</summary>
		public object GetField( IPObject obj, string name )
		{
			IPField field = GetFieldInfo( obj, name );
			return ToManaged( obj.LanderoType.GetFieldValue( obj, field ), field.ValueType );
		}

		public void SetField( IPObject obj, string name, object value )
		{
			obj.LanderoType.SetFieldValue( obj, GetFieldInfo( obj, name ), PConverter.CreateValue( value ) );
		}

		IPPropertyInfo GetProperty( IPObject obj, string name )
		{
			IPPropertyInfo property;
			if ( !obj.LanderoType.TryGetPropertyInfo( name, out property ) )
				throw new LanderoException( 1, new object[0] );
			return property;
		}

		IPField GetFieldInfo( IPObject obj, string name )
		{
			IPField field;
			if ( !obj.LanderoType.TryGetField( name, out field ) )
				throw new LanderoException( 1, new object[0] );
			return field;
		}

		/// <summary>The scope members are run in: the object's own, else the main object's.</summary>
		Converters.ScriptScope ScopeOf( IPObject obj )
		{
			return ( obj as PObjectConstruct ?? engine.RootObject ).GetScope();
		}

		static ILanderoValue[] ToValues( object[] parameters )
		{
			var values = new ILanderoValue[parameters.Length];
			for ( int i = 0; i < parameters.Length; i++ )
				values[i] = PConverter.CreateValue( parameters[i] );
			return values;
		}

		/// <summary>
		/// A value as the library's wrapper declares it (as the compiler maps the type): a number as
		/// double, a type with a corresponding .NET type as that type, anything else as it is.
		/// </summary>
		static object ToManaged( ILanderoValue value, PType type )
		{
			if ( value == null || type == null )
				return value;
			if ( type.ManagedType == WKTypes.数値 )
				return PConverter.ConvertTo( value, WKTypes.Double );
			var correspond = type as ICorrespondType;
			if ( correspond != null && correspond.CorrespondType != null && correspond.CorrespondType != WKTypes.ILanderoValue )
				return PConverter.ConvertTo( value, correspond.CorrespondType );
			return value;
		}

		public ScriptEngine Engine
		{
			get { return engine; }
		}
	}
}
