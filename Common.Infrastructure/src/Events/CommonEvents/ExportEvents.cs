/*
 * Prism events around exporting. Exporter.Export publishes ExportStarted and ExportFinished around
 * its loop over the images.
 */
using Common.Infrastructure.Enums;
using Prism.Events;

namespace Common.Infrastructure.Events.CommonEvents.ExportEvents
{
    public class HideExportSettingEvent : PubSubEvent { }

    public class HideExportDialogEvent : PubSubEvent<bool> { }

    public class ShowExportDialogEvent : PubSubEvent<ImageSelectionEnum> { }

    public class ExportStarted : PubSubEvent { }

    public class ExportFinished : PubSubEvent { }
}
