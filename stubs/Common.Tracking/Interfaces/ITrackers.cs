// Stand-in for the analytics service client's tracker interfaces (Common.Tracking.Interfaces).
namespace Common.Tracking.Interfaces
{
    public interface IActionTracker
    {
        void SampleImage();
        void AppLaunchSucces(string pluginName);
    }

    public interface IErrorTracker
    {
        void SmallImageError(string caption, string pluginName);
        void LaunchError(string stackTrace, string pluginName);
        void UndefinedError(string stackTrace, string pluginName);
    }

    public interface IUploadTracker
    {
        void ImagesUploaded(int count, string format, string resolution, int actionNumber, string pluginName);
    }
}
