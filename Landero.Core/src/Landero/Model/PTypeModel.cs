/*
 * Interns simple named types: GetInstance hands out one shared PTypeModel per name and creates it
 * on the first request. Assignability compares names only, and these models have no managed type
 * behind them.
 */
using System;
using System.Collections.Generic;
using Landero.TypeModel;
namespace Landero.Model
{
	public class PTypeModel : IPType
	{
		private string typeName;
		private PTypeModel( string typeName )
		{
			this.typeName = typeName;
		}
		#region IPType メンバ

		public bool IsAssignable( IPType ptype )
		{
			if( ptype == null )
				return false;
			return ptype.Name == typeName;
		}

		public string Name
		{
			get { return typeName; }
		}

		public Type ManagedType
		{
			get { return null; }
		}

		#endregion

		/// <summary>
		/// The cache is shared by all callers and is static; the code here only adds to it and
		/// never removes entries.
		/// </summary>
		static Dictionary<string, PTypeModel> dicInstance = new Dictionary<string, PTypeModel>();
		public static PTypeModel GetInstance( string name )
		{
			PTypeModel model;
			if( !dicInstance.TryGetValue( name, out model ) )
			{
				model = new PTypeModel( name );
				dicInstance[name] = model;
			}
			return model;
		}
	}
}
