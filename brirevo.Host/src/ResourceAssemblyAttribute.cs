/*
 * Assembly-level attributes that list resource paths, and resource paths paired with file names;
 * AllowMultiple lets one assembly declare any number of each.
 */
using System;

namespace Landero
{
    [AttributeUsage( AttributeTargets.Assembly, AllowMultiple = true )]
    public class ResourceAssemblyAttribute : Attribute
    {
      public readonly string ResourcePath;

      public ResourceAssemblyAttribute( string resourcePath )
      {
        ResourcePath = resourcePath;
      }
    }

    [AttributeUsage( AttributeTargets.Assembly, AllowMultiple = true )]
    public class ResourceLanderoFileAttribute : Attribute
    {
      public readonly string ResourcePath;
      public readonly string FileName;

      /// <summary>
      /// Both strings are stored unchecked, so either may be null.
      /// </summary>
      public ResourceLanderoFileAttribute( string resourcePath, string filename )
      {
        ResourcePath = resourcePath;
        FileName = filename;
      }
    }
}
