/*
 * Creates a view model from Container for a given view and runs the configuration callbacks for
 * it. Each IfInheritsFrom call wraps the previous delegate. At resolve time, earlier registrations
 * run first, and each one runs only when the view and view model match its types. Container must
 * be set before Resolve is called.
 */
using System;

using System.Windows;

using Unity;



namespace Renlenia.Client.Wpf.Infrastructure.ViewModels

{







    public class ViewModelResolver : IViewModelResolver

    {
        /// <summary>
        /// Null until the first IfInheritsFrom call.
        /// </summary>
        private Action<FrameworkElement, Object> _customConfiguration;

        private Unity.IUnityContainer _container;

        public ViewModelResolver()

        {

        }



        public Unity.IUnityContainer Container { get => _container; set => _container = value; }



        public Object Resolve(Object view, Type viewModelType)

        {

            var viewModel = Container.Resolve(viewModelType);

            // The view model is still resolved for views that are not FrameworkElement; those
            // views simply get no configuration.
            if (view is FrameworkElement frameworkElement)

            {

                _customConfiguration?.Invoke(frameworkElement, viewModel);

            }

            return viewModel;

        }



        public ViewModelResolver IfInheritsFrom<TViewModel>(Action<FrameworkElement, TViewModel> configuration)

        {

            return IfInheritsFrom<FrameworkElement, TViewModel>(configuration);

        }



        public ViewModelResolver IfInheritsFrom<TView, TViewModel>(Action<TView, TViewModel> configuration)

            where TView : FrameworkElement

        {



            var previousConfiguration = _customConfiguration;

            // After registering A and then B, one call runs A's check and then B's.
            _customConfiguration = (view, vm) =>

            {

                previousConfiguration?.Invoke(view, vm);

                // A null view model fails this type test, so its callback is skipped.
                if (view is TView v && vm is TViewModel viewModel)

                {

                    configuration?.Invoke(v, viewModel);

                }

            };

            return this;

        }

    }

}
