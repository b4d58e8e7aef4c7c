using System;
using System.Collections.Generic;

namespace Landero
{
    public abstract class ILanderoHost
    {

        public abstract bool IsStoped { get; }
        protected Dictionary<System.Type, IRdrHostService> services =
            new Dictionary<Type, IRdrHostService>();

        public ILanderoHost() { }


        public void AddService(System.Type serviceType, IRdrHostService service)
        {
            // Overwrites any service already registered under this type.
            services[serviceType] = service;
        }


        public virtual T GetSerivce<T>()
                where T : IRdrHostService
        {
            System.Type type = typeof(T);
            IRdrHostService instance;
            if (!services.TryGetValue(type, out instance))
            {
                // An interface cannot be instantiated, so an unregistered interface yields
                // default(T).
                if (type.IsInterface)
                {
                    return default(T);
                }

                // Missing concrete types are built with their parameterless constructor and
                // cached, so later calls return the same instance; a type without one makes this
                // call throw.
                instance = Activator.CreateInstance(type) as IRdrHostService;
                services[type] = instance;
            }

            return (T)(object)instance;
        }



    }
}
