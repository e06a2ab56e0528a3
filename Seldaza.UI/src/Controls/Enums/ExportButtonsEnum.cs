/*
 * Lists the export destinations that a button can stand for.
 */
namespace Seldaza.UI.Controls.Enums
{
    public enum ExportButtonsEnum
    {
        Disk,
        Facebook,
        Twitter,
    }
}
