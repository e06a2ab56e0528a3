/*
 * Checks the size caps for thumbnails and shared images, and the filtering of imported paths by
 * existence and extension. In the size results, -1 marks a side left to follow the aspect ratio.
 * The file tests build empty files in a fresh temp folder, because only a file's existence and
 * extension matter to the filter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.ImageLoader.Helpers;
using Common.Infrastructure;
using Xunit;
using Size = System.Drawing.Size;

namespace NorviTo.Tests
{
    public class ImageSizeHelperTests
    {
        /// <summary>
        /// The longer side is capped at 400. 3000x2000 gives (400, -1), and 2000x3000 gives (-1,
        /// 400). A square has no longer side, so both sides get 400. 400x300 is not above the cap
        /// and comes back unchanged.
        /// </summary>
        [Theory]
        [InlineData(3000, 2000, 400, -1)]
        [InlineData(2000, 3000, -1, 400)]
        [InlineData(1000, 1000, 400, 400)]
        [InlineData(400, 300, 400, 300)]
        public void ThumbnailSizeCapsTheLongSideAndLeavesTheOtherToTheAspectRatio(int width, int height, int expectedWidth, int expectedHeight)
        {
            Assert.Equal(new Size(expectedWidth, expectedHeight), ImageSizeHelper.GetThumbnailSize(new Size(width, height)));
        }

        [Fact]
        public void SharingSizeCapsTheLongSideAt2000()
        {
            // 6000x4000 has its long side capped to 2000. 1900x1000 is under the cap and stays as
            // it is.
            Assert.Equal(new Size(2000, -1), ImageSizeHelper.GetSharingSize(new Size(6000, 4000)));
            Assert.Equal(new Size(1900, 1000), ImageSizeHelper.GetSharingSize(new Size(1900, 1000)));
        }
    }

    public class ImageFileTypesTests
    {
        [Fact]
        public void OnlyExistingSupportedFilesAreImportedEachOnce()
        {
            // A random folder name keeps runs from reusing each other's files.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "NorviTo.Tests", Path.GetRandomFileName())).FullName;
            var photo = Path.Combine(folder, "photo.JPG");
            var raw = Path.Combine(folder, "photo.nef");
            var text = Path.Combine(folder, "notes.txt");
            foreach (var file in new[] { photo, raw, text })
            {
                File.WriteAllText(file, "");
            }

            // The input holds a repeated path, a missing file, an unsupported .txt, and a null.
            // The expected result keeps first-occurrence order and accepts the upper-case .JPG.
            var paths = ImageFileTypes.GetCorrectImagePathes(new[] { photo, raw, text, photo, Path.Combine(folder, "missing.jpg"), null });

            Assert.Equal(new[] { photo, raw }, paths);
            // A null list yields an empty result rather than an exception.
            Assert.Empty(ImageFileTypes.GetCorrectImagePathes(null));
        }

        [Fact]
        public void StartupArgumentsBecomeFullPaths()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "NorviTo.Tests", Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, "photo.tif"), "");
            var workingFolder = Directory.GetCurrentDirectory();
            try
            {
                // The relative argument is resolved against the current directory, and "--flag" is
                // expected to be dropped.
                Directory.SetCurrentDirectory(folder);
                var paths = ImageFileTypes.GetStartupCorrectImagesPathes(new List<string> { "--flag", "photo.tif" });

                Assert.Equal(Path.Combine(folder, "photo.tif"), paths.Single());
            }
            finally
            {
                // The current directory belongs to the whole process, so it is put back even if an
                // assertion fails.
                Directory.SetCurrentDirectory(workingFolder);
            }
        }

        /// <summary>
        /// Each extension belongs to at most one kind, and .png belongs to none of the three.
        /// </summary>
        [Theory]
        [InlineData(".jpeg", true, false, false)]
        [InlineData(".CR2", false, true, false)]
        [InlineData(".tiff", false, false, true)]
        [InlineData(".png", false, false, false)]
        public void ExtensionsAreSortedByKindWithoutRegardToCase(string extension, bool isJpeg, bool isRaw, bool isTiff)
        {
            Assert.Equal(isJpeg, ImageFileTypes.IsJpeg(extension));
            Assert.Equal(isRaw, ImageFileTypes.IsRaw(extension));
            Assert.Equal(isTiff, ImageFileTypes.IsTiff(extension));
        }
    }
}
