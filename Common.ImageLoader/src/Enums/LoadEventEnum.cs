/*
 * Names the user action that started an image import.
 */
namespace Common.ImageLoader.Enums
{
    public enum LoadEventEnum
    {
        Header,
        Button,
        Drag,
        Sample
    }
}
