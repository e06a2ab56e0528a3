// Stand-in for the analytics service client's trackers (Common.Tracking.Trackers): each event is
// written to the local log.
using Common.Tracking.Interfaces;

namespace Common.Tracking.Trackers
{
    public class ActionTracker : IActionTracker
    {
        public void SampleImage()
        {
            TrackLogger.Instance.Log(nameof(SampleImage));
        }

        public void AppLaunchSucces(string pluginName)
        {
            TrackLogger.Instance.Log(nameof(AppLaunchSucces), pluginName);
        }
    }

    public class ErrorTracker : IErrorTracker
    {
        public void SmallImageError(string caption, string pluginName)
        {
            TrackLogger.Instance.Log(nameof(SmallImageError), caption, pluginName);
        }

        public void LaunchError(string stackTrace, string pluginName)
        {
            TrackLogger.Instance.Log(nameof(LaunchError), stackTrace, pluginName);
        }

        public void UndefinedError(string stackTrace, string pluginName)
        {
            TrackLogger.Instance.Log(nameof(UndefinedError), stackTrace, pluginName);
        }
    }

    public class UploadTracker : IUploadTracker
    {
        public void ImagesUploaded(int count, string format, string resolution, int actionNumber, string pluginName)
        {
            TrackLogger.Instance.Log(nameof(ImagesUploaded), count, format, resolution, actionNumber, pluginName);
        }
    }
}
