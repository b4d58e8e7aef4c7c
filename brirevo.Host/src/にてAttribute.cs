/*
 * Parameter attribute that passes two particle constants, de then ni, to its base.
 */
using System;

namespace Landero
{
  [AttributeUsage( AttributeTargets.Parameter )]
  public class にてAttribute : 助詞Attribute
  {
    public にてAttribute() : base( 助詞Attribute.de , 助詞Attribute.ni ) { }
  }
}
