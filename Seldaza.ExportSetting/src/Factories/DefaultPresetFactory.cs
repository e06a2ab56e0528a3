/*
 * Builds the two export presets offered by default. Both export sRGB JPEG files scaled by the long
 * edge, with base naming and no extra naming. They differ in quality (87 and 70) and long edge
 * (1200 and 500).
 */
namespace Seldaza.ExportSetting.Factories {
    using Common.ImageExport.Enums;
    using static Common.ImageExport.Enums.NamingEnums;
    using Common.Localization;
    using Seldaza.ExportSetting.ViewModels;
    using System;
    using System.Collections.Generic;
    
    
    public class DefaultPresetFactory {
        
        /// <summary>
        /// Each call builds new items, so a caller may change them without touching another
        /// caller's defaults.
        /// </summary>
        public List<PresetItemViewModel> GetDefaultPresetCollection() {
            return new List<PresetItemViewModel>() {
                    new PresetItemViewModel("WEB JPEG") {
                            // The first preset's name is passed as written; only the second goes
                            // through Translate.
                            BaseNaming=BaseNamingEnum.BASE,
                            Naming=NamingEnum.NONE,
                            Format=FormatEnum.JPEG,
                            Quality=87,
                            ColorProfile=ProfileEnum.sRGB,
                            Resize=ResizeEnum.LONG_EDGE,
                            Edge=1200,
                            IsNotEnlarge=true},
                    new PresetItemViewModel("FOR EMAIL".Translate()) {
                            BaseNaming=BaseNamingEnum.BASE,
                            Naming=NamingEnum.NONE,
                            Format=FormatEnum.JPEG,
                            Quality=70,
                            ColorProfile=ProfileEnum.sRGB,
                            Resize=ResizeEnum.LONG_EDGE,
                            Edge=500,
                            IsNotEnlarge=true,
                    }};
        }
    }
}
