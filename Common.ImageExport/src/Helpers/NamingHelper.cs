/*
 * Builds export file names and paths from an image's original name and the naming settings.
 * GetName works out a custom value from Naming and places it by BaseNaming. The path-only
 * GetFilePath adds an extension and an optional folder. The image overload runs these steps in
 * order: it takes the name from the image URI, renames it, and looks the file up through the
 * plugin when in plugin mode. If the target file exists and overwriting is off, it asks
 * GenerateFileName for a free numbered name by checking the disk.
 */
using Common.ImageExport.DataModels;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Common.Plugin;
using System;
using System.IO;
using System.Linq;
using static Common.ImageExport.Enums.NamingEnums;

namespace Common.ImageExport.Helpers
{
    public static class NamingHelper
    {
        public static string GetName(string name, ExportParameters parameters, int fileIndex = 0)
        {
            // customValue stays empty for NONE, LEAVE_AS_IT_IS, UPPER_CASE, LOWER_CASE and any
            // unmatched value.
            string customValue = string.Empty;

            switch (parameters.Naming)
            {
                case NamingEnum.COUNTER:
                    // A numeric start value is counted on, keeping its width: "001" gives "001",
                    // "002" and so on; any other text gets the index appended.
                    customValue = int.TryParse(parameters.Counter, out int counter) ? (counter + fileIndex).ToString("D" + parameters.Counter.Length) : parameters.Counter + fileIndex;
                    break;
                case NamingEnum.CUSTOM_TEXT:
                    customValue = parameters.CustomName;
                    break;
                case NamingEnum.FILE_NAME:
                    customValue = name;
                    break;
                case NamingEnum.TIMESTAMP:
                    customValue = GetTimestampDate(parameters.Timestamp);
                    break;
                default:
                    break;
            }

            // NONE and LEAVE_AS_IT_IS return the name unchanged, whatever BaseNaming is.
            if (parameters.Naming == NamingEnum.NONE || parameters.Naming == NamingEnum.LEAVE_AS_IT_IS)
            {
                return name;
            }
            else
            {
                switch (parameters.BaseNaming)
                {
                    // The case change happens only under LETTERS. Other Naming values under
                    // LETTERS leave the name as it is.
                    case BaseNamingEnum.LETTERS:
                        switch (parameters.Naming)
                        {
                            case NamingEnum.UPPER_CASE:
                                name = name.ToUpper();
                                break;
                            case NamingEnum.LOWER_CASE:
                                name = name.ToLower();
                                break;
                        }
                        break;
                    case BaseNamingEnum.BASE:
                        // An empty custom value keeps the original name, for example CUSTOM_TEXT
                        // with an empty CustomName.
                        name = string.IsNullOrEmpty(customValue) ? name : customValue;
                        break;
                    case BaseNamingEnum.PREFIX:
                        // With custom value "trip" and name "img", PREFIX gives "trip_img" and
                        // SUFFIX gives "img_trip".
                        name = string.Format("{0}_{1}", customValue, name);
                        break;
                    case BaseNamingEnum.SUFFIX:
                        name = string.Format("{0}_{1}", name, customValue);
                        break;
                    default:
                        break;
                }
            }

            return name;
        }

        public static string GetFilePath(ExportParameters parameters, string imageName, string extention)
        {
            // A JPEG export of a JPEG source keeps the source extension without the dot, so
            // ".jpeg" gives "jpeg". TIFF gives "tiff", and other formats use the enum name as
            // written, "JPEG" or "PNG".
            string imageExtention = parameters.Format == Enums.FormatEnum.JPEG 
                    && ImageFileTypes.IsJpeg(extention) ? extention.Replace(".", "") : 
                    parameters.Format == Enums.FormatEnum.TIFF ? string.Format("{0}", parameters.Format).ToLower() : string.Format("{0}", parameters.Format);

            string newImagePath = string.Format("{0}.{1}", imageName, imageExtention);

            // Without a folder, the result is a bare file name and is resolved against the current
            // directory.
            if (!string.IsNullOrEmpty(parameters.Path))
            {
                return Path.Combine(parameters.Path, newImagePath);
            }

            return newImagePath;
        }

        /// <summary>
        /// imageIndex is passed to GetName as the counter offset, so each image in a batch gets the
        /// next number.
        /// </summary>
        public static string GetFilePath(IFullImage image, ExportParameters parameters, bool doOverwrite, int imageIndex, IPluginManager pluginManager)
        {
            string imageName = Path.GetFileNameWithoutExtension(image.OriginalUri.OriginalString);
            string extention = Path.GetExtension(image.OriginalUri.OriginalString);

            imageName = GetName(imageName, parameters, imageIndex);

            string filePath = pluginManager.IsPluginMode ? GetPathFromPlugin(imageName, pluginManager) : GetFilePath(parameters, imageName, extention);

            // A clash with overwriting off takes a numbered name and rebuilds the path with the
            // path-only overload, so the result then uses parameters.Path even in plugin mode.
            if (File.Exists(filePath) && !doOverwrite)
            {
                imageName = GenerateFileName(filePath);
                filePath = GetFilePath(parameters, imageName, extention);
            }

            return filePath;
        }

        /// <summary>
        /// Returns the first ImagesFolder entry whose name without extension exactly equals
        /// imageName followed by FileExtraName, using a case-sensitive comparison. Returns null if
        /// no entry matches.
        /// </summary>
        public static string GetPathFromPlugin(string imageName, IPluginManager pluginManager)
        {
            var files = pluginManager.ImagesFolder;
            var expectedName = string.Format("{0}{1}", imageName, pluginManager.FileExtraName);

            string result = files.FirstOrDefault(x => string.Equals(Path.GetFileNameWithoutExtension(x), expectedName));
            return result;
        }

        /// <summary>
        /// Strips directory and extension, then tries suffixes _2 to _99 in the file's folder with
        /// its extension; if all of them are taken, the _99 name is returned.
        /// </summary>
        public static string GenerateFileName(string filePath)
        {
            string fileName = Path.GetFileNameWithoutExtension(filePath);
            string dublicatePath = string.Empty;
            int counter = 2;

            dublicatePath = string.Format("{0}_{1}", fileName, counter);

            while (counter < 100)
            {
                dublicatePath = string.Format("{0}_{1}", fileName, counter);

                // For example, if "out/img.jpg" and "out/img_2.jpg" exist but "out/img_3.jpg" does
                // not, the result is "img_3".
                if (!File.Exists(Path.Combine(Path.GetDirectoryName(filePath), dublicatePath + Path.GetExtension(filePath))))
                {
                    break;
                }

                ++counter;
            }

            return dublicatePath;
        }

        /// <summary>
        /// Uses local time, and day and month are not zero-padded: day 5 and month 3 give "53"
        /// before the year in DDMMYYYY. An unmatched enum value gives an empty string, which keeps
        /// the original name under BASE.
        /// </summary>
        private static string GetTimestampDate(Enums.TimestampEnum timestamp)
        {
            DateTime time = DateTime.Now;

            switch (timestamp)
            {
                case Enums.TimestampEnum.DDMMYYYY:
                    return string.Format("{0}{1}{2}", time.Day, time.Month, time.Year);
                case Enums.TimestampEnum.DD_MM_YYYY:
                    return string.Format("{0}_{1}_{2}", time.Day, time.Month, time.Year);
                case Enums.TimestampEnum.MMDDYYYY:
                    return string.Format("{0}{1}{2}", time.Month, time.Day, time.Year);
                case Enums.TimestampEnum.MM_DD_YYYY:
                    return string.Format("{0}_{1}_{2}", time.Month, time.Day, time.Year);
            }

            return string.Empty;
        }
    }
}
