using Common.Core;
using Common.ImageExport.Converters;
using Common.ImageExport.DataModels;
using Common.ImageExport.Enums;
using Common.ImageExport.Helpers;
using Common.ImageLoader;
using Common.ImageLogic.ImageLogics.ImageContainer;
using Common.Infrastructure.Enums;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.ExportEvents;
using Common.Infrastructure.Interfaces;
using Common.Plugin;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Common.ImageExport
{
    /// <summary>
    /// Writes images to disk, rendered the way the preview renders them, at the size, name and
    /// encoding that the export parameters ask for.
    /// </summary>
    public class Exporter
    {
        private Exporter()
        {
        }

        public static Exporter Instance { get; } = new Exporter();

        /// <summary>
        /// SelectedImages, the only selection there is, exports the selected image. Without
        /// parameters the defaults of ExportParameters apply. ExportFinished follows ExportStarted
        /// even when writing fails.
        /// </summary>
        public async Task Export(ImageSelectionEnum imageSelection, bool isFreeVersion, ExportParameters parameters = null)
        {
            parameters = parameters ?? new ExportParameters();
            var eventAggregator = EventContainer.EventInstance.EventAggregator;
            eventAggregator.GetEvent<ExportStarted>().Publish();
            try
            {
                var loader = new Loader();
                int imageIndex = 0;
                foreach (var image in GetSelectedImages())
                {
                    var filePath = NamingHelper.GetFilePath(image, parameters, parameters.CanOverwrite, imageIndex++, PluginManager.Instance);
                    var size = ResizeHelper.GetSize(image.OriginalSize, parameters, isFreeVersion);
                    // The engine renders a size with no positive side at full size, past the free
                    // version's cap, so there the capped original size is rendered instead.
                    if (isFreeVersion && size.Width <= 0 && size.Height <= 0)
                    {
                        size = ResizeHelper.GetSize(image.OriginalSize, new ExportParameters(), true);
                    }
                    var renderedImage = await loader.GetFitToScreenImage(image.OriginalUri.OriginalString, CancellationToken.None, size.Width, size.Height, image.ProcessAmount, false);
                    if (renderedImage?.ProcessedImage != null)
                    {
                        ImageSaver.Save(renderedImage.ProcessedImage, filePath, ParameterConverter.Convert(parameters));
                    }
                }
            }
            finally
            {
                eventAggregator.GetEvent<ExportFinished>().Publish();
            }
        }

        /// <summary>
        /// Sharing needs nothing more in this program, so every export goes ahead as it was asked.
        /// </summary>
        public ExportTypeEnum CheckExportType(ExportTypeEnum exportType)
        {
            return exportType;
        }

        private static IEnumerable<IFullImage> GetSelectedImages()
        {
            var selectedImage = AllImages.InstanceGet.GetSelectedFullImage();
            return selectedImage == null ? new IFullImage[0] : new[] { selectedImage };
        }
    }
}
