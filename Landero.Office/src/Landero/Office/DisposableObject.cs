using System;
using System.Collections.Generic;

namespace Landero.Office
{
    /// <summary>
    /// Base of the Office wrappers. Each wrapper registers with Use the Office objects it takes
    /// hold of; Dispose lets them go in reverse order: wrappers and collections through their own
    /// Dispose, COM objects through ComReleaser.
    /// </summary>
    public class DisposableObject : IDisposable
    {
        private readonly List<object> usedObjects = new List<object>();

        protected void Use(object obj)
        {
            if (obj != null)
            {
                usedObjects.Add(obj);
            }
        }

        public void Dispose()
        {
            for (int i = usedObjects.Count - 1; i >= 0; i--)
            {
                object obj = usedObjects[i];
                if (obj is IDisposable disposable)
                {
                    disposable.Dispose();
                }
                else
                {
                    ComReleaser.ReleaseObject(ref obj);
                }
            }
            usedObjects.Clear();
        }
    }
}
