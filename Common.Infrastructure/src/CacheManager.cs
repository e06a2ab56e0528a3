namespace Common.Infrastructure
{
    /// <summary>
    /// The process-wide cache of rendered images. Rendered images are kept on the images
    /// themselves, so its users only hold the reference.
    /// </summary>
    public class CacheManager
    {
        private CacheManager()
        {
        }

        public static CacheManager Instance { get; } = new CacheManager();
    }
}
