using System;
using System.Linq;
using Path = Pri.LongPath.Path;

namespace Renlenia.Common.Helpers
{
    public static class ImageHelper
    {
        private static readonly string[] ImageExtensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };

        /// <summary>
        /// Whether the file is an image that a thumbnail can be drawn from, told by its extension
        /// (a placeholder holds no content to look at).
        /// </summary>
        public static bool IsImageFile(string path)
        {
            var ext = Path.GetExtension(path ?? string.Empty);
            return ImageExtensions.Contains(ext, StringComparer.OrdinalIgnoreCase);
        }
    }
}
