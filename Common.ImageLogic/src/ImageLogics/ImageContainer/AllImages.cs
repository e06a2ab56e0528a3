using System.Collections.Generic;
using Common.Infrastructure.Interfaces;

namespace Common.ImageLogic.ImageLogics.ImageContainer
{
    public interface IGetAllImages
    {
        /// <summary>
        /// The count last set with SetImagesCount, which may include images still loading.
        /// </summary>
        int GetImagesCount();
        bool IsCollectionEmpty();
        IEnumerable<IFullImage> GetAllFullImages();
        IFullImage GetSelectedFullImage();
    }

    public interface ISetAllImages
    {
        void ClearSession();
        void Clean();
        void SetImagesCount(int count, bool isFinal);
        void AddImage(string path);
        void AddImage(IFullImage image);
        void DeleteImage(IFullImage image);
        void SelectImage(IFullImage image);
    }

    /// <summary>
    /// The one image container of the session, seen through its reading and its writing side.
    /// </summary>
    public static class AllImages
    {
        private static readonly ImagesCollection _images = new ImagesCollection();

        public static IGetAllImages InstanceGet => _images;

        public static ISetAllImages InstanceSet => _images;
    }
}
