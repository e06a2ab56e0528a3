/*
 * Values for export destinations or outcomes, including file, email and cancellation by the user.
 */
namespace Common.ImageExport.Enums
{
    public enum ExportTypeEnum
    {
        None,
        File,
        Facebook,
        Twitter,
        Email,
        CanceledByUser,
        Paid,
    }
}
