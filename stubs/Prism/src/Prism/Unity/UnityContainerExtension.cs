// Stand-in for Prism.Unity's container adapter (Prism library): hands every call on to the Unity
// container (Unity package).
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
        }

        public IUnityContainer Instance { get; }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            Instance.RegisterSingleton<TFrom, TTo>();
            return this;
        }

        public T Resolve<T>()
        {
            return Instance.Resolve<T>();
        }
    }

    public static class PrismUnityExtensions
    {
        /// <summary>
        /// The Unity container behind a provider made by PrismApplication.
        /// </summary>
        public static IUnityContainer GetContainer(this IContainerProvider provider)
        {
            return ((UnityContainerExtension)provider).Instance;
        }

        /// <summary>
        /// Gives default(T) instead of throwing when T can't be resolved.
        /// </summary>
        public static T TryResolve<T>(this IUnityContainer container)
        {
            try
            {
                return container.Resolve<T>();
            }
            catch (ResolutionFailedException)
            {
                return default(T);
            }
        }
    }
}
