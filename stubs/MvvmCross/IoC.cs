// Stand-in for MvvmCross's IoC container (the MvvmCross package is not served here). Written from
// the callers in this project: singletons, lazy singletons and construction by constructor
// injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; } = new MvxIoCContainer();
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton(Type interfaceType, Func<object> theConstructor);
        TInterface Resolve<TInterface>() where TInterface : class;
        object Resolve(Type type);
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
    }

    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
        {
            lock (_resolvers)
            {
                _resolvers[typeof(TInterface)] = () => theObject;
            }
        }

        /// <summary>
        /// The constructor runs on the first resolve only.
        /// </summary>
        public void RegisterSingleton(Type interfaceType, Func<object> theConstructor)
        {
            var instance = new Lazy<object>(theConstructor);
            lock (_resolvers)
            {
                _resolvers[interfaceType] = () => instance.Value;
            }
        }

        public TInterface Resolve<TInterface>() where TInterface : class => (TInterface)Resolve(typeof(TInterface));

        public object Resolve(Type type)
        {
            Func<object> resolver;
            lock (_resolvers)
            {
                if (!_resolvers.TryGetValue(type, out resolver))
                {
                    // MvvmCross throws its own MvxIoCResolveException here; this stub throws
                    // InvalidOperationException instead.
                    throw new InvalidOperationException($"Failed to resolve type {type.FullName}");
                }
            }
            return resolver();
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        /// <summary>
        /// Takes the public constructor with the most parameters and resolves each parameter.
        /// </summary>
        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(x => x.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(x => Resolve(x.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }
    }

    public class ServiceTypeAndImplementationTypePair
    {
        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }

        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }
    }

    public static class MvxTypeExtensions
    {
        /// <summary>
        /// Concrete classes of the assembly with a public constructor.
        /// </summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly) =>
            assembly.GetTypes().Where(x => x.IsClass && !x.IsAbstract && x.GetConstructors().Any());

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith) =>
            types.Where(x => x.Name.EndsWith(endingWith, StringComparison.Ordinal));

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types) =>
            types.Select(x => new ServiceTypeAndImplementationTypePair(x.GetInterfaces().ToList(), x));

        /// <summary>
        /// One instance for each implementation, built on first resolve and shared by its
        /// interfaces.
        /// </summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var instance = new Lazy<object>(() => Mvx.IoCProvider.IoCConstruct(pair.ImplementationType));
                foreach (var serviceType in pair.ServiceTypes)
                {
                    Mvx.IoCProvider.RegisterSingleton(serviceType, () => instance.Value);
                }
            }
        }
    }
}
