/*
 * Gives the rest of the program one shared entry point for adding images, whether dragged, picked
 * from the header or a button, or drawn from the sample folder. Every path ends in
 * ImportModel.ImportImages, tagged with the matching LoadEventEnum value. The returned list holds
 * paths of files whose loading reported an error, and it is empty when nothing new was imported.
 * Some entry points return null instead: dragging in plugin mode, or asking for a sample when none
 * is available.
 */
using Common.Core;
using Common.ImageLoader.Enums;
using Common.ImageLoader.Models;
using Common.ImageLogic.ImageLogics.ImageContainer;
using Common.Infrastructure;
using Common.Infrastructure.Events;
using Common.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common.ImageLoader
{
    public class Importer
    {
        private static object syncRoot = new object();
        private static Importer _instance;
        private readonly IPluginManager _plugin;
        private readonly ISetAllImages _setAllImages;

        private readonly ImportModel _importer;
        private readonly SampleImagesModel _sampleImageModel;

        private Importer()
        {
            _plugin = PluginManager.Instance;
            _setAllImages = AllImages.InstanceSet;
            _importer = new ImportModel();
            _sampleImageModel = new SampleImagesModel();
        }

        /// <summary>
        /// Double-checked locking: the second null test inside the lock stops two threads that both
        /// saw null from each building their own Importer.
        /// </summary>
        public static Importer Instance
        {
            get
            {
                if (_instance == null)
                    lock (syncRoot)
                        if (_instance == null)
                            _instance = new Importer();

                return _instance;
            }
        }

        /// <summary>
        /// Dragging is ignored in plugin mode. The caller gets null rather than an empty list, so
        /// it has to handle both.
        /// </summary>
        public async Task<List<string>> AddImagesOnDrag(IEnumerable<string> fileNames, bool isReimport = false)
        {
            if (_plugin.IsPluginMode)
            {
                return null;
            }
            return await _importer.ImportImages(fileNames, LoadEventEnum.Drag, isReimport);
        }

        public async Task<List<string>> AddImagesOnHeader(IEnumerable<string> fileNames)
        {
            return await _importer.ImportImages(fileNames, LoadEventEnum.Header);
        }

        public async Task<List<string>> AddResetImagesOnButton(IEnumerable<string> fileNames)
        {
            // The session is cleared before importing, so the new files are not dropped as already
            // loaded and start a fresh collection.
            _setAllImages.ClearSession();
            return await _importer.ImportImages(fileNames, LoadEventEnum.Button);
        }

        public async Task<List<string>> AddImagesOnButton(IEnumerable<string> fileNames)
        {
            return await _importer.ImportImages(fileNames, LoadEventEnum.Button);
        }

        public async Task<List<string>> AddSampleImages()
        {
            var samples = await _sampleImageModel.LoadSampleImage();
            // When the sample folder is missing or empty, this returns null without calling the
            // importer.
            if (samples == null || samples.Count() == 0)
            {
                return null;
            }

            return await _importer.ImportImages(samples, LoadEventEnum.Sample);
        }

        public string GenerateErrorForNotLoadedFiles(IEnumerable<string> paths)
        {
            return _importer.GenerateErrorForNotLoadedFiles(paths);
        }
    }
}
