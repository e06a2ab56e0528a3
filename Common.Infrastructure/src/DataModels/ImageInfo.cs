namespace Common.Infrastructure.DataModels
{
    public class ImageInfo
    {
        /// <summary>
        /// The file's name with its extension.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The file's extension without the dot.
        /// </summary>
        public string Extention { get; set; }
    }
}
