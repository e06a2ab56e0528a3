/*
 * Loads image files through the Core loader and runs them through the MIPL processor to build
 * FullImage objects: a small thumbnail for previews, or a processed result at a sharing size or an
 * explicit size. Processing puts the source image on layer 1, adds lens correction on layer 2 for
 * RAW or TIFF files when the setting is on, and then applies a preset from the Data folder on the
 * next layer. Progress events are published between stages, and cancellation is checked before
 * loading. Failures show a localized message box and return null.
 */
using Common.Core;
using Common.Core.MiplModels;
using Common.ImageLoader.Helpers;
using Common.ImageLogic.DataModels;
using Common.Infrastructure;
using Common.Infrastructure.Enums;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents;
using Common.Infrastructure.Events.CommonEvents.NavigationEvents;
using Common.Infrastructure.Events.CommonEvents.ProgressOperationEvents;
using Common.MessageDialog;
using Common.Plugin;
using Common.Settings;
using Common.Tracking.Interfaces;
using Common.Tracking.Trackers;
using MiplWrapper;
using Prism.Events;
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Common.ImageLoader.Models
{
    internal class ImageLoaderModel
    {
        private readonly IPluginManager _plugin;
        private readonly IErrorTracker _errorTracker;
        private readonly IEventAggregator _eventAggregator;
        private readonly MessageBoxWorker _messageBoxWorker;
        private readonly SettingsWorker _settings;
        private readonly string _rawPresetPath;
        private readonly string _jpgPresetPath;
        /// <summary>
        /// Set on each processing call from the file extension and read by UpdateLensCorrection, so
        /// it must be assigned before that call. Concurrent calls on one instance would overwrite
        /// each other's value.
        /// </summary>
        private bool _isRaw;

        internal ImageLoaderModel()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _messageBoxWorker = MessageBoxWorker.Instance;
            _errorTracker = new ErrorTracker();
            _plugin = PluginManager.Instance;
            _settings = SettingsWorker.Instance;

            // Both presets are resolved against the application base directory, not the working
            // directory.
            _rawPresetPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "PresetRaw.ptlmr");
            _jpgPresetPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "PresetJpg.ptlmr");
        }

        /// <summary>
        /// Checks the original size before opening the thumbnail, so a too-small file shows the
        /// size message and yields null instead of a thumbnail.
        /// </summary>
        internal FullImage GetThumbnail(string path)
        {
            var loader = new Common.Core.ImageLoader(path, false, true);
            var imageSize = loader.GetOriginalSize();

            if (!IsSizeValid(imageSize))
            {
                OnImageSizeError();
                return null;
            }

            var thumbnailSize = ImageSizeHelper.GetThumbnailSize(imageSize);
            loader.OpenThumbnail(thumbnailSize);
            return new FullImage { OriginalUri = new Uri(path), OriginalSize = imageSize, Thumbnail = loader.GetImage() };
        }

        /// <summary>
        /// The size is capped at 2000 on the longest edge through ImageSizeHelper, and no
        /// minimum-size check is made here.
        /// </summary>
        internal FullImage GetSharingImage(string path, CancellationToken token, double amount)
        {
            var loader = new Common.Core.ImageLoader(path, true, false);
            var imageSizeToCalculation = ImageSizeHelper.GetSharingSize(loader.GetOriginalSize());
            return GerProcessedImage(path, loader, token, imageSizeToCalculation, amount);
        }

        internal FullImage GetProcessedImage(string correctPath, CancellationToken token, int imageWidth, int imageHeight, double amount = 1)
        {
            var imageSizeToCalculation = new Size(imageWidth, imageHeight);
            var loader = new Common.Core.ImageLoader(correctPath, imageSizeToCalculation, true, false);

            return GerProcessedImage(correctPath, loader, token, imageSizeToCalculation, amount);
        }

        internal string GetDefaultErrorText()
        {
            return Localization.TranslatorExtension.Translate("Possibly it’s never been one, or got corrupted at some point. Please try another file.");
        }

        private FullImage GerProcessedImage(string correctPath, Common.Core.ImageLoader loader, CancellationToken token, Size processingSize, double amount = 1)
        {
            // Each Publish marks one step of progress, five per call in all, so a listener
            // counting them can follow the stages.
            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
            token.ThrowIfCancellationRequested();
            var processor = new ProcessorWrapper();
            var useLensCorrection = _settings.IsLensCorrectionEnabled();
            var useColorTemperature = _settings.IsColorTemperatureEnabled();
            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();

            token.ThrowIfCancellationRequested();
            loader.LoadImage();
            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();

            // A null Image after LoadImage is treated as a failed load: the generic error box is
            // shown and null is returned.
            var image = loader.Image;
            if (image == null)
            {
                OnError();
                return null;
            }
            var imageSize = image.GetSize();
            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();
            processor.AddImageLayer(image, 1);

            var extension = Path.GetExtension(correctPath);
            // TIFF counts as RAW here, so TIFF files get the RAW preset and are eligible for lens
            // correction.
            _isRaw = ImageFileTypes.IsRaw(extension) || ImageFileTypes.IsTiff(extension);

            var lensCorrectionImage = UpdateLensCorrection(processor, imageSize, useLensCorrection, image, processingSize);

            // Layer 1 is the image and layer 2 holds lens correction when it was added, so the
            // preset goes on layer 3; otherwise it takes layer 2. This must match the condition and
            // layer index used in UpdateLensCorrection.
            uint adjustmentLayer = (uint)(useLensCorrection && _isRaw ? 3 : 2);
            string presetPath = _isRaw ? _rawPresetPath : _jpgPresetPath;
            processor.UsePreset(presetPath, image, adjustmentLayer, useColorTemperature);
            // The amount sets the preset layer's opacity. With the default of 1 the preset applies
            // in full; 0.5 would blend it at half strength over the layers below.
            processor.SetLayerOpacity(adjustmentLayer, (float)amount);
            _eventAggregator.GetEvent<ProgressStatusChanged>().Publish();

            processor.StartProcessing(imageSize, processingSize);

            var originImage = loader.GetImage();
            var processedImage = processor.GetResultImage();
            // PreparedImage is the lens-corrected intermediate when one was produced, otherwise
            // the unprocessed source image.
            return new FullImage
            {
                OriginalUri = new Uri(correctPath),
                OriginalImage = originImage,
                ProcessedImage = processedImage,
                PreparedImage = lensCorrectionImage ?? originImage,
                IsLensCorrection = useLensCorrection,
                IsColorTemperature = useColorTemperature,
                OriginalSize = imageSize,
                CashedSize = processingSize
            };
        }

        /// <summary>
        /// Returns the image with only lens correction applied, by running a full processing pass
        /// before the preset layer exists; null means no correction was done.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapSource UpdateLensCorrection(ProcessorWrapper processor, Size imageSize, bool useLensCorrection, MiplImage image, Size processingSize)
        {
            // Lens correction runs only when both the setting is on and the file is RAW or TIFF; a
            // JPEG keeps the preset on layer 2.
            if (useLensCorrection && _isRaw)
            {
                processor.AddAdjustmentLayer(2);
                processor.AddEffect(image, 2, 1, "MIPLLensCorrectionEffect");

                // Defringe and chromatic aberration are switched off, and automatic lens
                // correction is set to 100.
                processor.SetParameterValue(2, 1, "DefringeOn", 0);
                processor.SetParameterValue(2, 1, "ChromaticAberrationOn", 0);
                processor.SetParameterValue(2, 1, "AutoLensCorrectionOn", 100);

                processor.StartProcessing(imageSize, processingSize);
                return processor.GetResultImage();
            }
            return null;
        }

        private void OnImageSizeError()
        {
            var messageCaption = Localization.TranslatorExtension.Translate("Oh my, this picture is too small to apply my algorithms to.");
            string messageText = Localization.TranslatorExtension.Translate("Please make sure your photos are at least %lu by %lu pixels, so that I can work with them properly.");
            // The first %lu becomes {0} and every remaining one becomes {1}, so "at least %lu by
            // %lu pixels" formats to "at least 800 by 600 pixels". This matches the limits in
            // IsSizeValid.
            var regex = new Regex(Regex.Escape("%lu"));
            messageText = regex.Replace(messageText, "{0}", 1);
            messageText = regex.Replace(messageText, "{1}");
            messageText = string.Format(messageText, 800, 600);
            // Tracking runs on a background task that is not awaited, so the message box appears
            // without waiting for it.
            Task.Run(() => _errorTracker.SmallImageError(messageCaption, _plugin.GetPluginName()));
            _messageBoxWorker.ShowMessage(messageText, messageCaption);
        }

        private void OnError()
        {
            var caption = Localization.TranslatorExtension.Translate("Something went wrong");
            var messageText = Localization.TranslatorExtension.Translate("No stress. Let’s try again.");
            _messageBoxWorker.ShowMessage(messageText, caption);
        }

        /// <summary>
        /// Orientation does not matter. A 600x800 portrait passes because its shortest side is 600
        /// and its longest is 800, while 700x700 fails because its longest side is below 800.
        /// </summary>
        private bool IsSizeValid(Size imageSize)
        {
            var shortestSide = imageSize.Width < imageSize.Height ? imageSize.Width : imageSize.Height;
            var longestSide = imageSize.Width > imageSize.Height ? imageSize.Width : imageSize.Height;

            return longestSide >= 800 && shortestSide >= 600;
        }

        private void StartNewSession()
        {
            _eventAggregator.GetEvent<CloseMainWindow>().Publish(CloseWindowEnum.ResetSession);
        }
    }
}
