/*
 * Adds per-property validation messages and an object-level Error to the view model base, and
 * reports them through IDataErrorInfo for WPF bindings. Messages are kept by property name. Each
 * successful property change either replaces its entry through the condition overload or drops it.
 * HasError has no backing field: it combines both sources and is raised by hand whenever either
 * source changes.
 */
using System;

using System.Collections.Generic;

using System.Linq;



using System.ComponentModel;

using System.Runtime.CompilerServices;

using Renlenia.Client.Wpf.Infrastructure.ViewModels;

using Unity;

namespace Renlenia.Client.Wpf.Infrastructure.ViewModels
{

    public abstract class VerifiableViewModelBase : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Keyed by property name; a null or empty message counts as no error for both the indexer
        /// and HasError.
        /// </summary>
        Dictionary<string, string> _errors =

         new Dictionary<string, string>();



        /// <summary>
        /// WPF binding validation queries this indexer; unknown names and blank entries give
        /// string.Empty.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return _errors.ContainsKey(columnName) && !string.IsNullOrEmpty(_errors[columnName])
                    ? _errors[columnName]
                    : string.Empty;
            }
        }

        private string _error;

        public string Error
        {
            get
            {
                return this._error;
            }
            set
            {
                // HasError depends on Error, so it is raised only when Error really changes.
                if (SetProperty(ref this._error, value, nameof(this.Error)))
                {
                    NotifyPropertyChanged(nameof(HasError));
                }
            }
        }

        public bool HasError =>
            !string.IsNullOrEmpty(Error) || _errors.Values.Any(e => !string.IsNullOrEmpty(e));

        protected VerifiableViewModelBase(IUnityContainer container)
            : base(container)
        {
        }

        protected override bool SetProperty<T>(ref T storage, T value,
            [CallerMemberName] string propertyName = null)
        {
            if (!base.SetProperty(ref storage, value, propertyName))
            {
                return false;
            }
            // Error is set through this same override, and without the name check a non-null Error
            // would be reset to null at once.
            ClearError(propertyName);
            if (propertyName != nameof(this.Error))
            {
                this.Error = null;
            }
            return true;
        }

        protected virtual bool SetProperty<T>(ref T storage,
            T value,
            Func<T, string> condition,
            [CallerMemberName] string propertyName = null)
        {
            if (!base.SetProperty(ref storage, value, propertyName))
            {
                return false;
            }

            // The condition returns a message or null; for example v => v < 0 ? "Must be positive"
            // : null with -1 stores that text under the property name, while "" is stored but
            // still counts as no error.
            var error = condition?.Invoke(value);
            if (error != null)
            {
                // notify stays false here, so only HasError is raised, not the property itself.
                SetError(error, propertyName);
                NotifyPropertyChanged(nameof(HasError));
            }
            else
            {
                ClearError(propertyName);
                this.Error = null;
            }
            return true;
        }

        protected void SetError(string message,
            [CallerMemberName] string propertyName = null, bool notify = false)
        {
            // CallerMemberName supplies the name when this is called from a property setter; an
            // empty name is ignored.
            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }
            _errors[propertyName] = message;
            if (notify)
            {
                NotifyPropertyChanged(propertyName);
            }
        }

        protected void ClearError([CallerMemberName] string propertyName = null, bool notify = false)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }
            // HasError is raised only if an entry was actually removed.
            var succeed = _errors.Remove(propertyName);
            if (succeed)
            {
                NotifyPropertyChanged(nameof(HasError));
            }
            if (notify)
            {
                NotifyPropertyChanged(propertyName);
            }
        }
    }
}
