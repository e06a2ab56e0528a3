/*
 * Picks one random file from a SampleImages folder under the application directory and returns it
 * as a one-item list, recording a tracking action first. The folder is listed once, at
 * construction. If it was missing, or has no files, LoadSampleImage returns null.
 */
using Common.Tracking.Interfaces;
using Common.Tracking.Trackers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Common.ImageLoader.Models
{
    internal class SampleImagesModel
    {
        private const string _sampleImagesFolder = "SampleImages";
        private readonly List<String> _sampleImagesCollection;
        private readonly IActionTracker _actionTracker;

        internal SampleImagesModel()
        {
            _actionTracker = new ActionTracker();

            var path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _sampleImagesFolder);
            if (!Directory.Exists(path))
            {
                // Returning early leaves the collection null, which GetRandomSampleImagePath
                // treats the same as an empty folder.
                return;
            }

            var files = Directory.EnumerateFiles(path);
            _sampleImagesCollection = new List<String>(files);
        }

        internal async Task<IEnumerable<string>> LoadSampleImage()
        {
            var randomSampleImagePath = GetRandomSampleImagePath();
            if (String.IsNullOrEmpty(randomSampleImagePath))
            {
                return null;
            }

            await Task.Run(() => _actionTracker.SampleImage());
            return new[] { randomSampleImagePath };
        }

        private string GetRandomSampleImagePath()
        {
            if (_sampleImagesCollection == null || _sampleImagesCollection.Count == 0)
            {
                return String.Empty;
            }

            var r = new Random();
            // The upper bound of Next is exclusive, so the index is always between 0 and Count
            // minus 1.
            var index = r.Next(0, _sampleImagesCollection.Count);
            return _sampleImagesCollection.ElementAt(index);
        }
    }
}
