// Stand-in for the imaging engine's start-up (Common.Core): WPF's codecs need no initialisation.
namespace Common.Core
{
    public static class CoreInit
    {
        public static void Init()
        {
        }
    }
}
