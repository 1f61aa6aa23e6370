using System;

namespace Renlenia.Client.Wpf.Infrastructure.ViewModels
{
    public interface IViewModelResolver
    {
        /// <summary>
        /// Gives a view model of viewModelType for the view.
        /// </summary>
        Object Resolve(Object view, Type viewModelType);
    }
}
