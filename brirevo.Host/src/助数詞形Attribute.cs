/*
 * Class or struct attribute that stores one counter-word string in a public readonly field.
 */
using System;

namespace Landero
{
  [AttributeUsage( AttributeTargets.Class | AttributeTargets.Struct )]
  public class 助数詞形Attribute : Attribute
  {
    public readonly string 助数詞;

    public 助数詞形Attribute( string 助数詞 )
    {
      this.助数詞 = 助数詞;
    }
  }
}
