/*
 * Event-argument types for script events: an empty base, a generic form that keeps a wrapped
 * EventArgs for subclasses, and a form carrying named values.
 */
using System;
using System.Collections.Generic;

namespace Landero
{
  /// <summary>
  /// スクリプトのイベントに渡す情報の基底クラスです。
  /// </summary>
  public abstract class LanderoEventArgs : EventArgs
  {
  }

  [非表示]
  public abstract class LanderoEventArgs<T> : LanderoEventArgs , ILanderoClass where T : EventArgs
  {
    protected T e;

    protected LanderoEventArgs(T e) { this.e = e; }
  }

  public class LanderoParamsEventArgs : LanderoEventArgs
  {
    public readonly Dictionary<string, object> Values;
    public LanderoParamsEventArgs(Dictionary<string, object> values)
    {
      // Keeps a reference to the caller's dictionary rather than a copy, so later changes to it
      // show through Values.
      Values = values;
    }
  }
}
