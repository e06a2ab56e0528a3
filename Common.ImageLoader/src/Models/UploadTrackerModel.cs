/*
 * Gathers a format and resolution pair for each uploaded image and, when a batch ends, reports
 * each distinct pair once with how many times it occurred. Batches are numbered by an action
 * counter that rises only when a batch had data. The list is reset after every report.
 */
using Common.Infrastructure.Interfaces;
using Common.Plugin;
using Common.Tracking.Interfaces;
using Common.Tracking.Trackers;
using System;
using System.Collections.Generic;

namespace Common.ImageLoader.Models
{
    public class UploadTrackerModel
    {
        private readonly IUploadTracker _uploadTracker;
        private readonly IPluginManager _plugin;

        private List<Tuple<string, string>> _trackingData;
        private int _actionNumber = 1;

        public UploadTrackerModel()
        {
            _uploadTracker = new UploadTracker();
            _plugin = PluginManager.Instance;
            _trackingData = new List<Tuple<string, string>>();
        }
        internal void TrackLoadEvent()
        {
            if (_trackingData != null && _trackingData.Count > 0)
            {
                // Later duplicates are removed in place, and itemsCount and j shrink with them.
                // For the data [(jpg,4000x3000),(png,800x600),(jpg,4000x3000)], this makes two
                // calls: jpg 4000x3000 with count 2, then png 800x600 with count 1.
                for (int itemsCount = _trackingData.Count, i = 0; i < itemsCount; i++)
                {
                    var count = 1;
                    for (var j = i + 1; j < itemsCount; j++)
                    {
                        if (_trackingData[i].Item1 == _trackingData[j].Item1 && _trackingData[i].Item2 == _trackingData[j].Item2)
                        {
                            _trackingData.RemoveAt(j);
                            j--;
                            itemsCount--;
                            count++;
                        }
                    }
                    _uploadTracker.ImagesUploaded(count, _trackingData[i].Item1, _trackingData[i].Item2, _actionNumber, _plugin.GetPluginName());
                }
                _actionNumber++;
            }
            _trackingData = new List<Tuple<string, string>>();
        }

        internal void AddTrackingData(IFullImage image, string filePath)
        {
            // The format falls back to the text after the last dot in the path, lowercased; a path
            // with no dot yields the whole path lowercased.
            string format = string.IsNullOrEmpty(image.ImageInfo?.Extention) ? filePath.Substring(filePath.LastIndexOf('.') + 1).ToLower() : image.ImageInfo?.Extention.ToLower();
            var resolution = string.Format($"{image.OriginalSize.Width}x{image.OriginalSize.Height}");
            var data = new Tuple<string, string>(format, resolution);
            _trackingData.Add(data);
        }
    }
}
