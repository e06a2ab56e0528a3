using System;
using System.Collections.Generic;
using System.Linq;
using Common.ImageLogic.DataModels;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.ImagesListEvents;
using Common.Infrastructure.Interfaces;
using Prism.Events;

namespace Common.ImageLogic.ImageLogics.ImageContainer
{
    /// <summary>
    /// The images of the session in the order they were added. A path is added first as a
    /// placeholder, which the loaded image then replaces. Images are added from loading threads,
    /// so every access is locked.
    /// </summary>
    internal class ImagesCollection : IGetAllImages, ISetAllImages
    {
        private readonly object _syncRoot = new object();
        private readonly List<IFullImage> _images = new List<IFullImage>();
        private IFullImage _selectedImage;
        private int _imagesCount;

        private IEventAggregator EventAggregator => EventContainer.EventInstance.EventAggregator;

        public int GetImagesCount()
        {
            lock (_syncRoot)
            {
                return _imagesCount;
            }
        }

        public bool IsCollectionEmpty()
        {
            lock (_syncRoot)
            {
                return _images.Count == 0;
            }
        }

        public IEnumerable<IFullImage> GetAllFullImages()
        {
            lock (_syncRoot)
            {
                return _images.ToList();
            }
        }

        public IFullImage GetSelectedFullImage()
        {
            lock (_syncRoot)
            {
                return _selectedImage;
            }
        }

        /// <summary>
        /// Ends the session: the images go, and loads still running learn of it through
        /// SessionCleared.
        /// </summary>
        public void ClearSession()
        {
            Clean();
            EventAggregator.GetEvent<SessionCleared>().Publish();
        }

        public void Clean()
        {
            lock (_syncRoot)
            {
                _images.Clear();
                _selectedImage = null;
                _imagesCount = 0;
            }
        }

        /// <summary>
        /// Only the count is kept; whether it is final does not change it.
        /// </summary>
        public void SetImagesCount(int count, bool isFinal)
        {
            lock (_syncRoot)
            {
                _imagesCount = count;
            }
        }

        public void AddImage(string path)
        {
            lock (_syncRoot)
            {
                _images.Add(new FullImage { OriginalUri = new Uri(path) });
            }
        }

        /// <summary>
        /// Takes the place of the placeholder for the same path, or is added at the end.
        /// </summary>
        public void AddImage(IFullImage image)
        {
            lock (_syncRoot)
            {
                int index = _images.FindIndex(x => x.OriginalUri.OriginalString == image.OriginalUri.OriginalString);
                if (index < 0)
                {
                    _images.Add(image);
                }
                else
                {
                    _images[index] = image;
                }
            }

            EventAggregator.GetEvent<ImageAddFinished>().Publish(image);
        }

        public void DeleteImage(IFullImage image)
        {
            lock (_syncRoot)
            {
                _images.Remove(image);
                if (_selectedImage == image)
                {
                    _selectedImage = null;
                }
            }

            EventAggregator.GetEvent<ImageRemove>().Publish(image);
        }

        public void SelectImage(IFullImage image)
        {
            lock (_syncRoot)
            {
                _selectedImage = image;
            }

            EventAggregator.GetEvent<SelectedImageChangedEvent>().Publish(image);
        }
    }
}
