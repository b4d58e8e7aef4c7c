/*
 * Keeps a per-host registry of service objects keyed by type and creates concrete services on
 * first lookup; subclasses say whether the host is stopped.
 */
using System;
using System.Collections.Generic;

namespace Landero
{
    public abstract class IreHost
    {

        public abstract bool IsStoped { get; }
        protected Dictionary<System.Type, IIreHostService> services =
            new Dictionary<Type, IIreHostService>();

        public IreHost() { }


        public void AddService(System.Type serviceType, IIreHostService service)
        {
            // Assigning through the indexer replaces any service already stored under this type
            // instead of throwing.
            services[serviceType] = service;
        }

        /// <summary>
        /// Registers the service under its own type, which is what GetSerivce looks up.
        /// </summary>
        public void AddService(IIreHostService service)
        {
            AddService(service.GetType(), service);
        }


        public virtual T GetSerivce<T>()
                where T : IIreHostService
        {
            System.Type type = typeof(T);
            IIreHostService instance;
            if (!services.TryGetValue(type, out instance))
            {
                // An interface cannot be instantiated, so an unregistered interface lookup returns
                // null.
                if (type.IsInterface)
                {
                    return default(T);
                }

                // Needs a public parameterless constructor; caching the result makes later calls
                // return this same instance.
                instance = Activator.CreateInstance(type) as IIreHostService;
                services[type] = instance;
            }

            return (T)(object)instance;
        }



    }
}
