using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Common.Infrastructure
{
    /// <summary>
    /// The image files the program opens: JPEG, TIFF, PNG and common camera RAW formats.
    /// Extensions are compared with their dot and without regard to case.
    /// </summary>
    public static class ImageFileTypes
    {
        private static readonly string[] _jpegExtensions = { ".jpg", ".jpeg", ".jpe" };
        private static readonly string[] _tiffExtensions = { ".tif", ".tiff" };
        private static readonly string[] _pngExtensions = { ".png" };
        private static readonly string[] _rawExtensions = { ".arw", ".cr2", ".cr3", ".crw", ".dng", ".erf", ".kdc", ".mrw", ".nef", ".nrw", ".orf", ".pef", ".raf", ".raw", ".rw2", ".sr2", ".srf", ".x3f" };

        public static IEnumerable<string> SupportedExtensions => _jpegExtensions.Concat(_tiffExtensions).Concat(_pngExtensions).Concat(_rawExtensions);

        public static bool IsJpeg(string extension)
        {
            return IsOneOf(_jpegExtensions, extension);
        }

        public static bool IsRaw(string extension)
        {
            return IsOneOf(_rawExtensions, extension);
        }

        public static bool IsTiff(string extension)
        {
            return IsOneOf(_tiffExtensions, extension);
        }

        /// <summary>
        /// The paths of existing files with a supported extension, each once; null gives an empty
        /// sequence.
        /// </summary>
        public static IEnumerable<string> GetCorrectImagePathes(IEnumerable<string> paths)
        {
            if (paths == null)
            {
                return Enumerable.Empty<string>();
            }

            return paths.Where(path => !string.IsNullOrEmpty(path) && File.Exists(path) && IsOneOf(SupportedExtensions, Path.GetExtension(path)))
                        .Distinct(StringComparer.OrdinalIgnoreCase)
                        .ToList();
        }

        /// <summary>
        /// Command-line arguments may be relative to the working folder, so the image paths among
        /// them are made full.
        /// </summary>
        public static IEnumerable<string> GetStartupCorrectImagesPathes(List<string> args)
        {
            return GetCorrectImagePathes(args?.Where(File.Exists).Select(Path.GetFullPath));
        }

        private static bool IsOneOf(IEnumerable<string> extensions, string extension)
        {
            return extensions.Contains(extension, StringComparer.OrdinalIgnoreCase);
        }
    }
}
