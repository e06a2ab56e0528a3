/*
 * Checks the export helpers as pure functions: each test sets only the ExportParameters fields
 * under test, calls NamingHelper, ResizeHelper or ParameterConverter once and compares the result
 * with literal values. NamingHelper yields file names and paths, ResizeHelper a target pixel size,
 * and ParameterConverter the settings in the engine's own enums. The GenerateFileName and
 * TIMESTAMP cases also read the file system and the clock.
 */
using System;
using System.IO;
using Common.Core.Enums;
using Common.ImageExport.Converters;
using Common.ImageExport.DataModels;
using Common.ImageExport.Enums;
using Common.ImageExport.Helpers;
using Xunit;
using static Common.ImageExport.Enums.NamingEnums;
using Size = System.Drawing.Size;

namespace NorviTo.Tests
{
    public class NamingHelperTests
    {
        /// <summary>
        /// BaseNaming places the Naming value: BASE replaces the name, PREFIX and SUFFIX join it
        /// with an underscore, and LETTERS changes its case. "Photo" stays as it is for NONE under
        /// BASE, LEAVE_AS_IT_IS under PREFIX and UPPER_CASE under BASE. The COUNTER row takes its 7
        /// from GetName's third argument, not from Counter "0".
        /// </summary>
        [Theory]
        [InlineData(BaseNamingEnum.BASE, NamingEnum.NONE, "Photo")]
        [InlineData(BaseNamingEnum.PREFIX, NamingEnum.LEAVE_AS_IT_IS, "Photo")]
        [InlineData(BaseNamingEnum.PREFIX, NamingEnum.FILE_NAME, "Photo_Photo")]
        [InlineData(BaseNamingEnum.BASE, NamingEnum.CUSTOM_TEXT, "Holiday")]
        [InlineData(BaseNamingEnum.SUFFIX, NamingEnum.CUSTOM_TEXT, "Photo_Holiday")]
        [InlineData(BaseNamingEnum.PREFIX, NamingEnum.COUNTER, "7_Photo")]
        [InlineData(BaseNamingEnum.LETTERS, NamingEnum.UPPER_CASE, "PHOTO")]
        [InlineData(BaseNamingEnum.LETTERS, NamingEnum.LOWER_CASE, "photo")]
        [InlineData(BaseNamingEnum.BASE, NamingEnum.UPPER_CASE, "Photo")]
        public void NameFollowsPlaceAndNaming(BaseNamingEnum baseNaming, NamingEnum naming, string expected)
        {
            var parameters = new ExportParameters { BaseNaming = baseNaming, Naming = naming, CustomName = "Holiday", Counter = "0" };

            Assert.Equal(expected, NamingHelper.GetName("Photo", parameters, 7));
        }

        /// <summary>
        /// A non-empty CustomName replaces the name ("Holiday" above); an empty one leaves the
        /// source name instead of giving an empty file name.
        /// </summary>
        [Fact]
        public void EmptyCustomTextKeepsTheOriginalName()
        {
            var parameters = new ExportParameters { BaseNaming = BaseNamingEnum.BASE, Naming = NamingEnum.CUSTOM_TEXT, CustomName = "" };

            Assert.Equal("photo", NamingHelper.GetName("photo", parameters));
        }

        /// <summary>
        /// The expected name uses the int date fields, so day 5 of month 3 reads 5_3, not 05_03.
        /// </summary>
        [Fact]
        public void TimestampNamesTheDayWithoutPadding()
        {
            var parameters = new ExportParameters { BaseNaming = BaseNamingEnum.SUFFIX, Naming = NamingEnum.TIMESTAMP, Timestamp = TimestampEnum.DD_MM_YYYY };
            var today = DateTime.Now;

            Assert.Equal($"photo_{today.Day}_{today.Month}_{today.Year}", NamingHelper.GetName("photo", parameters));
        }

        /// <summary>
        /// JPEG keeps a source extension already spelled .jpeg or .JPG as written and gives ".JPEG"
        /// after .png; TIFF gets ".tiff" and PNG ".PNG". No folder is added here.
        /// </summary>
        [Theory]
        [InlineData(FormatEnum.JPEG, ".jpeg", "photo.jpeg")]
        [InlineData(FormatEnum.JPEG, ".JPG", "photo.JPG")]
        [InlineData(FormatEnum.JPEG, ".png", "photo.JPEG")]
        [InlineData(FormatEnum.TIFF, ".jpg", "photo.tiff")]
        [InlineData(FormatEnum.PNG, ".jpg", "photo.PNG")]
        public void ExtensionFollowsFormatAndJpegSourceSpelling(FormatEnum format, string sourceExtension, string expected)
        {
            var parameters = new ExportParameters { Format = format };

            Assert.Equal(expected, NamingHelper.GetFilePath(parameters, "photo", sourceExtension));
        }

        /// <summary>
        /// The expected path is made with Path.Combine, so GetFilePath must join the folder and the
        /// file name the same way.
        /// </summary>
        [Fact]
        public void FolderIsPutBeforeTheFileName()
        {
            var parameters = new ExportParameters { Path = Path.GetTempPath() };

            Assert.Equal(Path.Combine(Path.GetTempPath(), "photo.jpg"), NamingHelper.GetFilePath(parameters, "photo", ".jpg"));
        }

        /// <summary>
        /// Numbering starts at 2 and skips taken names: with no photo_2 file beside the source the
        /// result is photo_2, and once photo_2.jpg exists it is photo_3. The second half uses a new
        /// random folder so files from earlier runs cannot take a number.
        /// </summary>
        [Fact]
        public void GeneratedFileNameDropsFolderAndExtensionAndAddsTheFirstFreeNumber()
        {
            Assert.Equal("photo_2", NamingHelper.GenerateFileName(Path.Combine("folder", "photo.jpg")));

            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "NorviTo.Tests", Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, "photo_2.jpg"), "");
            Assert.Equal("photo_3", NamingHelper.GenerateFileName(Path.Combine(folder, "photo.jpg")));
        }
    }

    public class ResizeHelperTests
    {
        private static Size Resize(int width, int height, ResizeEnum resize, bool isNotEnlarge = false, bool isTrial = false, int edge = 0, int dimensionLong = 0, int dimensionShort = 0)
        {
            var parameters = new ExportParameters { Resize = resize, IsNotEnlarge = isNotEnlarge, Edge = edge, DimensionLong = dimensionLong, DimensionShort = dimensionShort };
            return ResizeHelper.GetSize(new Size(width, height), parameters, isTrial);
        }

        [Fact]
        public void OriginalKeepsTheSizeOutsideTheTrial()
        {
            Assert.Equal(new Size(4000, 3000), Resize(4000, 3000, ResizeEnum.ORIGINAL));
        }

        /// <summary>
        /// The cap acts on top of the chosen resize and keeps the ratio: LONG_EDGE 2400 turns
        /// 2000x4000 into 1200x2400, which is capped to 600x1200; 800x600 is under the cap and is
        /// not enlarged.
        /// </summary>
        [Fact]
        public void TrialCapsTheLongerSideAt1200()
        {
            Assert.Equal(new Size(1200, 900), Resize(4000, 3000, ResizeEnum.ORIGINAL, isTrial: true));
            Assert.Equal(new Size(900, 1200), Resize(3000, 4000, ResizeEnum.ORIGINAL, isTrial: true));
            Assert.Equal(new Size(600, 1200), Resize(2000, 4000, ResizeEnum.LONG_EDGE, edge: 2400, isTrial: true));
            Assert.Equal(new Size(800, 600), Resize(800, 600, ResizeEnum.ORIGINAL, isTrial: true));
        }

        /// <summary>
        /// Both sides scale by edge over the longer side: 1200/4000 = 0.3 makes 3000 into 900. The
        /// last row truncates 800 x 1000/3000 = 266.67 to 266 and shows that isNotEnlarge does not
        /// block a reduction.
        /// </summary>
        [Fact]
        public void LongEdgeScalesTheLongerSide()
        {
            Assert.Equal(new Size(1200, 900), Resize(4000, 3000, ResizeEnum.LONG_EDGE, edge: 1200));
            Assert.Equal(new Size(900, 1200), Resize(3000, 4000, ResizeEnum.LONG_EDGE, edge: 1200));
            Assert.Equal(new Size(1200, 1200), Resize(3000, 3000, ResizeEnum.LONG_EDGE, edge: 1200));
            Assert.Equal(new Size(1000, 266), Resize(3000, 800, ResizeEnum.LONG_EDGE, isNotEnlarge: true, edge: 1000));
        }

        /// <summary>
        /// The factor here is edge over the shorter side: 1200/3000 = 0.4 makes 4000 into 1600.
        /// </summary>
        [Fact]
        public void ShortEdgeScalesTheShorterSide()
        {
            Assert.Equal(new Size(1200, 1600), Resize(3000, 4000, ResizeEnum.SHORT_EDGE, edge: 1200));
            Assert.Equal(new Size(1600, 1200), Resize(4000, 3000, ResizeEnum.SHORT_EDGE, edge: 1200));
        }

        /// <summary>
        /// With isNotEnlarge an image already inside the target keeps its size, for LONG_EDGE and
        /// DIMENSIONS alike; without it 800x600 at edge 1000 grows by 1.25 to 1000x750.
        /// </summary>
        [Fact]
        public void DoNotEnlargeLeavesSmallerImagesAlone()
        {
            Assert.Equal(new Size(800, 600), Resize(800, 600, ResizeEnum.LONG_EDGE, isNotEnlarge: true, edge: 1000));
            Assert.Equal(new Size(1000, 750), Resize(800, 600, ResizeEnum.LONG_EDGE, edge: 1000));
            Assert.Equal(new Size(800, 600), Resize(800, 600, ResizeEnum.DIMENSIONS, isNotEnlarge: true, dimensionLong: 1920, dimensionShort: 1080));
        }

        /// <summary>
        /// The larger of the two settings bounds the longer side, whichever field holds it:
        /// 1080/1920 and 1920/1080 both give 1920, so 4000x3000 scales by 0.48 to 1920x1440.
        /// </summary>
        [Fact]
        public void DimensionsFitTheLongerSettingKeepingTheAspectRatio()
        {
            Assert.Equal(new Size(1920, 1440), Resize(4000, 3000, ResizeEnum.DIMENSIONS, dimensionLong: 1080, dimensionShort: 1920));
            Assert.Equal(new Size(1440, 1920), Resize(3000, 4000, ResizeEnum.DIMENSIONS, dimensionLong: 1920, dimensionShort: 1080));
            Assert.Equal(new Size(2000, 1000), Resize(4000, 2000, ResizeEnum.DIMENSIONS, dimensionLong: 2000, dimensionShort: 1000));
        }

        /// <summary>
        /// A square takes the larger setting, 1920, on both sides; with isNotEnlarge that would
        /// enlarge 1000, so the size is kept.
        /// </summary>
        [Fact]
        public void SquareImagesTakeTheLongerDimensionUnlessThatEnlarges()
        {
            Assert.Equal(new Size(1920, 1920), Resize(1000, 1000, ResizeEnum.DIMENSIONS, dimensionLong: 1920, dimensionShort: 1080));
            Assert.Equal(new Size(1000, 1000), Resize(1000, 1000, ResizeEnum.DIMENSIONS, isNotEnlarge: true, dimensionLong: 1920, dimensionShort: 1080));
        }
    }

    public class ParameterConverterTests
    {
        /// <summary>
        /// For JPEG only Quality carries over: the 16-bit depth and LZW given yield ColorDepth 0
        /// and Compression None, at a fixed 96 dpi.
        /// </summary>
        [Fact]
        public void JpegPassesQualityAt96Dpi()
        {
            var result = ParameterConverter.Convert(new ExportParameters { Format = FormatEnum.JPEG, Quality = 87, Depth = DepthEnum._16_Bits, Compression = CompressionEnum.LZW });

            Assert.Equal(ExportFileTypeEnum.JPEG, result.Ext);
            Assert.Equal(87, result.Quality);
            Assert.Equal(96, result.Resolution);
            Assert.Equal(0, result.ColorDepth);
            Assert.Equal(ExportCompressionTypeEnum.None, result.Compression);
        }

        /// <summary>
        /// TIFF maps depth and compression one to one at a fixed 72 dpi and drops Quality 87 to 0.
        /// </summary>
        [Theory]
        [InlineData(DepthEnum._8_Bits, CompressionEnum.NONE, 8, ExportCompressionTypeEnum.None)]
        [InlineData(DepthEnum._16_Bits, CompressionEnum.LZW, 16, ExportCompressionTypeEnum.LZW)]
        [InlineData(DepthEnum._16_Bits, CompressionEnum.PackBits, 16, ExportCompressionTypeEnum.PackBits)]
        public void TiffPassesDepthAndCompressionAt72Dpi(DepthEnum depth, CompressionEnum compression, int expectedDepth, ExportCompressionTypeEnum expectedCompression)
        {
            var result = ParameterConverter.Convert(new ExportParameters { Format = FormatEnum.TIFF, Quality = 87, Depth = depth, Compression = compression });

            Assert.Equal(ExportFileTypeEnum.TIFF, result.Ext);
            Assert.Equal(expectedDepth, result.ColorDepth);
            Assert.Equal(expectedCompression, result.Compression);
            Assert.Equal(72, result.Resolution);
            Assert.Equal(0, result.Quality);
        }

        /// <summary>
        /// PNG drops the quality and LZW it was given and, like JPEG, gets 96 dpi.
        /// </summary>
        [Fact]
        public void PngPassesNeitherQualityNorTiffOptions()
        {
            var result = ParameterConverter.Convert(new ExportParameters { Format = FormatEnum.PNG, Quality = 87, Compression = CompressionEnum.LZW });

            Assert.Equal(ExportFileTypeEnum.PNG, result.Ext);
            Assert.Equal(0, result.Quality);
            Assert.Equal(ExportCompressionTypeEnum.None, result.Compression);
            Assert.Equal(96, result.Resolution);
        }

        [Theory]
        [InlineData(ProfileEnum.sRGB, ColorProfileEnum.SRGB)]
        [InlineData(ProfileEnum.ADOBE_RGB, ColorProfileEnum.ADOBERGB1998)]
        [InlineData(ProfileEnum.PROPHOTO_RGB, ColorProfileEnum.PROPHOTO_RGB)]
        public void ProfileIsMapped(ProfileEnum profile, ColorProfileEnum expected)
        {
            Assert.Equal(expected, ParameterConverter.Convert(new ExportParameters { ColorProfile = profile }).Profile);
        }
    }
}
