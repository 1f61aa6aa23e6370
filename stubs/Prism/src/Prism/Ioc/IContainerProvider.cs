// Stand-in for Prism.Ioc.IContainerProvider (Prism library): resolves registered types.
namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        T Resolve<T>();
    }
}
