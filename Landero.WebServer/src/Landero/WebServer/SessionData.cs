/*
 * Keeps one session's values by name in a form the server can store. Set keeps value types,
 * strings and null as they are and turns other serializable objects into BinaryFormatter byte
 * arrays. Get reverses this, rebuilding script object constructs through the script engine it is
 * given. Script dates and booleans that convert to a managed value are stored as that value first.
 * The class is itself Serializable, so Guid, Expires and Data are serialized together.
 */
using Landero.RuntimeModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Landero.WebServer
{
    // サーバが有するセッションデータ。
    [Serializable]
    public class SessionData
    {
        public string     Guid;
        public DateTime   Expires;
        /// <summary>
        /// Set only puts value types, strings, null or byte arrays here, and Get relies on byte
        /// arrays to tell serialized objects from plain values.
        /// </summary>
        public Dictionary<string, object> Data = new Dictionary<string, object>();

        internal void Set(string key, object value)
        {
            // A script's date or ○/× (日時形式, 真偽値) is kept as its .NET value: the sessions file takes no script value.
            if (value is ValueType && value is IPConvertable && ((IPConvertable)value).ToManagedValue(null, out object managed))
            {
                value = managed;
            }
            // A null value is kept under its key rather than removing the key, and Get returns
            // null for a stored null just as for a missing key.
            if (value is ValueType || value is string || value == null)
            {
                Data[key] = value;
            }
            else if (!(value is PObjectConstruct) && (value is System.Runtime.Serialization.ISerializable || value.GetType().IsSerializable))  // Serialize可能。
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(ms, value);
                    var d = ms.ToArray();
                    Data[key] = d;  // 格納。
                }
            }
            else if (value is PObjectConstruct)  // オブジェクト構成型からの構築。
            {
                var construct = value as PObjectConstruct;
                using (MemoryStream ms = new MemoryStream())
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    // Wrapping the construct lets Get turn it back into a live object with
                    // Create(engine) instead of returning the raw wrapper.
                    bf.Serialize(ms, new RdrSerializeObject(construct));
                    var d = ms.ToArray();
                    Data[key] = d;  // 格納。
                }
            }
            else
            {
                // エラー。
                throw new LanderoException(ErrorStrings.SessionValueNotSerializable.GetMessage());
            }
        }
        internal object Get(string key, ScriptEngine engine)
        {
            // A missing key gives null, with no exception.
            if (!Data.TryGetValue(key, out object obj))
            {
                return null;
            }
            else if (obj is ValueType || obj is string)  // ValueType、文字列は直接返す。
            {
                return obj;
            }
            else if (obj is byte[])  // byte[] はデシリアライズ。
            {
                object deserialized;
                using (MemoryStream ms = new MemoryStream(obj as byte[]))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    deserialized = bf.Deserialize(ms);  // デシリアライズ。
                }
                // Only wrapped constructs use the engine; any other deserialized object is
                // returned as it comes out of the stream.
                if (deserialized is RdrSerializeObject)
                {
                    deserialized = (deserialized as RdrSerializeObject).Create(engine);
                }
                return deserialized;
            }
            else
            {
                return null;
            }
        }
    }
}
