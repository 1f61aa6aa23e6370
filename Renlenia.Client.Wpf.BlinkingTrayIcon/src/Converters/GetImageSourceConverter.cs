/*
 * Turns a binding value into a BitmapImage: a string is parsed as a URI, a Uri is used as is, and
 * any other value, null included, returns Binding.DoNothing so the target keeps its current image.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Renlenia.Client.Wpf.BlinkingTrayIcon.Converters
{
    ///<summary>
    /// 根据文件名获取图标资源
    ///</summary>
    public class GetImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case string str:
                    // The single-argument Uri constructor expects an absolute URI, so a relative
                    // or malformed string throws here.
                    return new BitmapImage(new Uri(str));
                case Uri uri:
                    return new BitmapImage(uri);
                default:
                    return Binding.DoNothing;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
