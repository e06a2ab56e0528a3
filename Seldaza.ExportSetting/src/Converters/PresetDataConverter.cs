/*
 * Maps export presets between the ExportParameters data object and PresetItemViewModel in both
 * directions, one item or a whole list at a time. Each list overload builds a fresh list and calls
 * the matching single-item overload for every element. Both single-item directions copy the same
 * eighteen properties by direct assignment. No input is rejected: a null or empty list gives an
 * empty list, and a null item gives a default-constructed object.
 */
using Common.ImageExport.Enums;
using Seldaza.ExportSetting.ViewModels;
using System.Collections.Generic;
using ExportParameters = Common.ImageExport.DataModels.ExportParameters;

namespace Seldaza.ExportSetting.Converters
{
    public static class PresetDataConverter
    {
        public static List<PresetItemViewModel> ConvertFromDto(List<ExportParameters> presetCollection)
        {
            List<PresetItemViewModel> res = new List<PresetItemViewModel>();

            // Null and empty input both return the new empty list, so callers can iterate the
            // result without a null check.
            if (presetCollection == null || presetCollection.Count == 0)
            {
                return res;
            }

            foreach (ExportParameters preset in presetCollection)
            {
                // Input order is kept and a null element is not skipped; it becomes a default view
                // model, so a list of three with one null yields three items.
                res.Add(ConvertFromDto(preset));
            }

            return res;
        }

        public static PresetItemViewModel ConvertFromDto(ExportParameters preset)
        {
            if (preset == null)
            {
                return new PresetItemViewModel();
            }

            // Values are assigned as stored, with no conversion or validation; a property added to
            // both types must be added here and in ConvertToDto.
            return new PresetItemViewModel()
            {
                BaseNaming = preset.BaseNaming,
                CanOverwrite = preset.CanOverwrite,
                CustomName = preset.CustomName,
                IsNotEnlarge = preset.IsNotEnlarge,
                Naming = preset.Naming,
                Path = preset.Path,
                PresetName = preset.PresetName,
                Quality = preset.Quality,
                
                ColorProfile = preset.ColorProfile,
                Format = preset.Format,

                Resize = preset.Resize,
                Edge = preset.Edge,
                DimensionLong = preset.DimensionLong,
                DimensionShort = preset.DimensionShort,
                Counter = preset.Counter,
                Timestamp = preset.Timestamp,

                Compression = preset.Compression,
                Depth = preset.Depth,
            };
        }

        public static List<ExportParameters> ConvertToDto(List<PresetItemViewModel> presetCollection)
        {
            List<ExportParameters> res = new List<ExportParameters>();

            // Same empty-result rule as the ConvertFromDto list overload.
            if (presetCollection == null || presetCollection.Count == 0)
            {
                return res;
            }

            foreach (PresetItemViewModel preset in presetCollection)
            {
                res.Add(ConvertToDto(preset));
            }

            return res;
        }

        public static ExportParameters ConvertToDto(PresetItemViewModel preset)
        {
            // Same null rule as the reverse direction: a default ExportParameters is returned
            // instead of null.
            if (preset == null)
            {
                return new ExportParameters();
            }

            // Mirrors the ConvertFromDto assignments; a property missing from either list would be
            // reset to its default when a preset is converted one way and back.
            return new ExportParameters()
            {
                BaseNaming = preset.BaseNaming,
                CanOverwrite = preset.CanOverwrite,
                CustomName = preset.CustomName,
                IsNotEnlarge = preset.IsNotEnlarge,
                Naming = preset.Naming,
                Path = preset.Path,
                PresetName = preset.PresetName,
                Quality = preset.Quality,

                ColorProfile = preset.ColorProfile,
                Format = preset.Format,

                Resize = preset.Resize,
                Edge = preset.Edge,
                DimensionLong = preset.DimensionLong,
                DimensionShort = preset.DimensionShort,
                Counter = preset.Counter,
                Timestamp = preset.Timestamp,

                Compression = preset.Compression,
                Depth = preset.Depth,
            };
        }
    }
}
