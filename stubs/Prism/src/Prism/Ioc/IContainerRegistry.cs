// Stand-in for Prism.Ioc.IContainerRegistry (Prism library): the registrations an application makes
// in RegisterTypes.
namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        /// <summary>
        /// Registers TTo as the one shared instance handed out for TFrom.
        /// </summary>
        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
    }
}
