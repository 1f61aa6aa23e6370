using System.Resources;

namespace Embedding
{
    /// <summary>
    /// The texts of ResourceStrings.resx.
    /// </summary>
    public class ResourceStrings
    {
        private static ResourceManager _resourceManager;

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("Embedding.ResourceStrings", typeof(ResourceStrings).Assembly));
    }
}
