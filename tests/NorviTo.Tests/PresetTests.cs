/*
 * Covers the export preset view model, the converter between presets and ExportParameters, the
 * default presets, and the storage of user presets. The view model is expected to clamp quality,
 * validate only the sizes its resize mode uses, compare by value, and report real changes through
 * DataChanged. Converter tests compare ExportParameters through their JSON form and expect a
 * lossless round trip. Storage tests write into a fresh settings folder and read the data back
 * through a second model instance.
 */
using System.Collections.Generic;
using System.IO;
using Common.ImageExport.DataModels;
using Common.ImageExport.Enums;
using Common.ImageExport.Helpers;
using Seldaza.ExportSetting.Converters;
using Seldaza.ExportSetting.Factories;
using Seldaza.ExportSetting.Models;
using Seldaza.ExportSetting.ViewModels;
using Xunit;
using static Common.ImageExport.Enums.NamingEnums;
using Size = System.Drawing.Size;

namespace NorviTo.Tests
{
    public class PresetItemViewModelTests
    {
        /// <summary>
        /// Values below 20 rise to 20, values above 100 fall to 100, and 55 is kept.
        /// </summary>
        [Theory]
        [InlineData(5, 20)]
        [InlineData(150, 100)]
        [InlineData(55, 55)]
        public void QualityIsKeptWithin20And100(long quality, long expected)
        {
            Assert.Equal(expected, new PresetItemViewModel { Quality = quality }.Quality);
        }

        /// <summary>
        /// ORIGINAL accepts 20000 because it checks no size. LONG_EDGE rejects an edge of 15001.
        /// SHORT_EDGE accepts an edge of 15000 even with DimensionShort at 20000, so the bound is
        /// inclusive and only the edge counts. DIMENSIONS rejects DimensionShort 15001 while the
        /// edge is 1000.
        /// </summary>
        [Theory]
        [InlineData(ResizeEnum.ORIGINAL, 20000, 20000, true)]
        [InlineData(ResizeEnum.LONG_EDGE, 15001, 0, false)]
        [InlineData(ResizeEnum.SHORT_EDGE, 15000, 20000, true)]
        [InlineData(ResizeEnum.DIMENSIONS, 1000, 15001, false)]
        public void OnlyTheSizesOfTheResizeModeAreCheckedAgainst15000(ResizeEnum resize, int edge, int dimensionShort, bool isValid)
        {
            // DimensionLong stays at 1000 in every case, so only the edge and the short dimension
            // decide validity.
            var preset = new PresetItemViewModel { Resize = resize, Edge = edge, DimensionLong = 1000, DimensionShort = dimensionShort };

            Assert.Equal(isValid, preset.IsValid());
        }

        [Fact]
        public void CloneIsAnEqualCopyAndAnyDifferenceBreaksEquality()
        {
            // Non-default format, depth and counter make the clone copy more than the name.
            var preset = new PresetItemViewModel("Mine") { Format = FormatEnum.TIFF, Depth = DepthEnum._16_Bits, Counter = "3" };
            var clone = preset.Clone();

            // Equal relies on value equality, and NotSame proves the clone is a separate object.
            Assert.Equal(preset, clone);
            Assert.NotSame(preset, clone);

            clone.PresetName = "Other";
            Assert.NotEqual(preset, clone);
            // Comparing with null returns false rather than throwing.
            Assert.False(preset.Equals(null));
        }

        [Fact]
        public void EveryChangeIsReportedThroughDataChanged()
        {
            var preset = new PresetItemViewModel();
            var changes = 0;
            preset.DataChanged += changed => changes++;

            preset.Edge = 640;
            // Assigning the same value again is not expected to raise DataChanged, so the three
            // assignments count as two changes.
            preset.Edge = 640;
            preset.Naming = NamingEnum.COUNTER;

            Assert.Equal(2, changes);
        }
    }

    public class PresetDataConverterTests
    {
        [Fact]
        public void EveryFieldSurvivesTheWayThereAndBack()
        {
            // Every field gets a non-default value, so a field dropped in either direction shows
            // up in the JSON.
            var parameters = new ExportParameters
            {
                BaseNaming = BaseNamingEnum.SUFFIX,
                CanOverwrite = true,
                CustomName = "Trip",
                IsNotEnlarge = true,
                Naming = NamingEnum.TIMESTAMP,
                Path = "/photos",
                PresetName = "Mine",
                Quality = 64,
                ColorProfile = ProfileEnum.PROPHOTO_RGB,
                Format = FormatEnum.TIFF,
                Resize = ResizeEnum.DIMENSIONS,
                Edge = 700,
                DimensionLong = 1600,
                DimensionShort = 900,
                Counter = "12",
                Timestamp = TimestampEnum.MM_DD_YYYY,
                Compression = CompressionEnum.PackBits,
                Depth = DepthEnum._16_Bits,
            };

            var preset = PresetDataConverter.ConvertFromDto(parameters);
            var back = PresetDataConverter.ConvertToDto(preset);

            Assert.Equal(WebToolJson(parameters), WebToolJson(back));
            // Converting the round-tripped parameters again must give a view model equal to the
            // first one.
            Assert.Equal(preset, PresetDataConverter.ConvertFromDto(back));
        }

        [Fact]
        public void NullsBecomeDefaultsAndListsKeepTheirLength()
        {
            // A null entry becomes a default view model, and the list keeps both entries.
            var presets = PresetDataConverter.ConvertFromDto(new List<ExportParameters> { null, new ExportParameters { PresetName = "A" } });

            Assert.Equal(2, presets.Count);
            Assert.Equal(new PresetItemViewModel(), presets[0]);
            Assert.Empty(PresetDataConverter.ConvertFromDto((List<ExportParameters>)null));
            // A null view model converts to a default ExportParameters.
            Assert.Equal(WebToolJson(new ExportParameters()), WebToolJson(PresetDataConverter.ConvertToDto((PresetItemViewModel)null)));
        }

        private static string WebToolJson(ExportParameters parameters)
        {
            // ExportParameters are compared through their serialized JSON, field by field.
            return Common.Infrastructure.Tools.WebTool.GetJsonFromObject(parameters);
        }
    }

    public class DefaultPresetFactoryTests
    {
        [Fact]
        public void WebAndEmailPresetsScaleTheLongestEdgeWithoutEnlarging()
        {
            var presets = new DefaultPresetFactory().GetDefaultPresetCollection();

            // The two defaults come first in this order, with quality 87 and 70.
            Assert.Equal(new[] { "WEB JPEG", "FOR EMAIL" }, new[] { presets[0].PresetName, presets[1].PresetName });
            Assert.Equal(new[] { 87L, 70L }, new[] { presets[0].Quality, presets[1].Quality });

            var web = PresetDataConverter.ConvertToDto(presets[0]);
            var email = PresetDataConverter.ConvertToDto(presets[1]);
            // For a 4000x3000 image, web gives 1200x900 (3000*1200/4000 = 900) and email gives
            // 500x375. An 800x600 image is smaller than the web cap and is not enlarged.
            Assert.Equal(new Size(1200, 900), ResizeHelper.GetSize(new Size(4000, 3000), web, false));
            Assert.Equal(new Size(500, 375), ResizeHelper.GetSize(new Size(4000, 3000), email, false));
            Assert.Equal(new Size(800, 600), ResizeHelper.GetSize(new Size(800, 600), web, false));
            // The web preset's naming keeps the base name unchanged.
            Assert.Equal("photo", NamingHelper.GetName("photo", web));
        }
    }

    public class UserPresetModelTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own empty
        /// settings folder.
        /// </summary>
        private readonly string _settingsFolder = TestEnvironment.UseEmptyAppData();

        [Fact]
        public void PresetsAndLastSettingsAreReadBackFromTheEncryptedFiles()
        {
            var model = new UserPresetModel();
            var preset = new PresetItemViewModel("Mine") { Quality = 42, Format = FormatEnum.PNG };

            Assert.True(model.SaveUserPreset(new List<PresetItemViewModel> { preset }));
            Assert.True(model.SaveLastPresetSettings(preset));

            // A second model reads from disk, so a passing result cannot come from memory.
            var reader = new UserPresetModel();
            Assert.Equal(preset, Assert.Single(reader.GetUserPresetCollection()));
            Assert.Equal(preset, reader.GetLastPresetSettings());
            // The preset name must not appear as plain text in the stored file.
            Assert.DoesNotContain("Mine", File.ReadAllText(Path.Combine(_settingsFolder, "prsts.dat")));
        }

        [Fact]
        public void DamagedOrMissingFilesReadAsNoPresets()
        {
            var model = new UserPresetModel();
            // The file is filled with content that cannot be read as presets.
            File.WriteAllText(Path.Combine(_settingsFolder, "prsts.dat"), "not a preset file");

            Assert.Empty(model.GetUserPresetCollection());
            // The last settings fall back to a default view model.
            Assert.Equal(new PresetItemViewModel(), model.GetLastPresetSettings());
        }
    }
}
