/*
 * Parameter attribute that forwards a numeral and a particle unchanged to its ordinal base.
 */
using System;

namespace Landero
{
  [AttributeUsage(AttributeTargets.Parameter)]
  public class 自分序数詞Attribute : 序数詞Attribute
  {
    public 自分序数詞Attribute( string 数詞 , string 助詞 ) : base( 数詞 , 助詞 ) { }
  }
}
