// Stand-in for WpfExtensions.Xaml.I18nManager (WpfExtensions.Xaml library): keeps the application's
// resource managers and looks texts up in them for the I18n markup extension.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows;

namespace WpfExtensions.Xaml
{
    public class I18nManager
    {
        private readonly List<ResourceManager> _resourceManagers = new List<ResourceManager>();

        public static I18nManager Instance { get; } = new I18nManager();

        public void Add(ResourceManager resourceManager)
        {
            _resourceManagers.Add(resourceManager);
        }

        /// <summary>
        /// The key's type names the resource class (its ResourceManager's base name) and its id
        /// names the entry. Gives null when no added manager holds it.
        /// </summary>
        public object Get(ComponentResourceKey key)
        {
            var manager = _resourceManagers.FirstOrDefault(m => m.BaseName == key.TypeInTargetAssembly?.FullName);
            return manager?.GetObject(key.ResourceId as string, CultureInfo.CurrentUICulture);
        }
    }
}
