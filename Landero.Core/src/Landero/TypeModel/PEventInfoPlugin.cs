/*
 * Wraps the .NET EventInfo of a plug-in type so that it can be handled as an event of that script
 * type. The name and handler type come straight from the wrapped event. The reading is always null
 * and the access modifier is always public.
 */
using System;
using System.Reflection;
using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// プラグインの種類の公開イベントを表します。スクリプトの「～時」の手順が結び付きます。
	/// </summary>
	public class PEventInfoPlugin : IPEvent, IPEventInfo
	{
		readonly EventInfo eventInfo;
		readonly PTypePlugin declaringType;

		internal PEventInfoPlugin(EventInfo eventInfo, PTypePlugin declaringType)
		{
			this.eventInfo = eventInfo;
			this.declaringType = declaringType;
		}

		/// <summary>元の .NET のイベントを取得します。</summary>
		public EventInfo EventInfo
		{
			get { return eventInfo; }
		}

		public string Name
		{
			get { return eventInfo.Name; }
		}

		public string Yomigana
		{
			// Plug-in events carry no reading, so callers always get null.
			get { return null; }
		}

		public AccessModifiers Modifier
		{
			get { return AccessModifiers.Public; }
		}

		public PType DeclaringType
		{
			get { return declaringType; }
		}

		public Type EventHandlerType
		{
			get { return eventInfo.EventHandlerType; }
		}

		public override string ToString()
		{
			// Shows the .NET event name unchanged.
			return Name;
		}
	}
}
