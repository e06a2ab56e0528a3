namespace Common.Progress
{
    public interface IProgressStatusCollection
    {
        string GetFirstStatus();
        string GetNextStatus();
    }

    /// <summary>
    /// The texts shown while an image is processed; after the last one the cycle starts again.
    /// </summary>
    public class ImportProgressStatusCollection : IProgressStatusCollection
    {
        private static readonly string[] _statuses =
        {
            "Analyzing your photo...",
            "Correcting colors...",
            "Restoring details...",
            "Adjusting light...",
            "Finishing touches..."
        };

        private int _index;

        public string GetFirstStatus()
        {
            _index = 0;
            return _statuses[_index];
        }

        public string GetNextStatus()
        {
            _index = (_index + 1) % _statuses.Length;
            return _statuses[_index];
        }
    }
}
