// Stand-in for the I18n markup extension of WpfExtensions.Xaml: {I18n {x:Static ...}} gives the text
// that I18nManager holds for a ComponentResourceKey.
using System;
using System.Windows;
using System.Windows.Markup;

namespace WpfExtensions.Xaml
{
    [MarkupExtensionReturnType(typeof(object))]
    public class I18nExtension : MarkupExtension
    {
        public I18nExtension(ComponentResourceKey key)
        {
            Key = key;
        }

        public ComponentResourceKey Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return I18nManager.Instance.Get(Key);
        }
    }
}
