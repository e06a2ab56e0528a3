/*
 * Which images an export covers, as taken by Exporter.Export and ShowExportDialogEvent.
 */
namespace Common.Infrastructure.Enums
{
    public enum ImageSelectionEnum
    {
        SelectedImages,
    }
}
