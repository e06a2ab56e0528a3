/*
 * Holds four on/off enhancement flags for the whole program in one shared instance. The menu's
 * settings events reach its private handlers, which store the new value and then raise the
 * matching plain .NET event for views. Views can read a flag at any time through the IsXEnabled
 * methods. The flags start off, except colour temperature, which starts on and which no shown
 * handler changes.
 */
using System;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.SettingsEvents;
using Prism.Events;

namespace Common.Settings
{
    /// <summary>
    /// The enhancement settings of the session. The menu asks for a change through the settings
    /// events; the new value is taken at once, and its change event tells the views.
    /// </summary>
    public class SettingsWorker
    {
        /// <summary>
        /// These are written by the event handlers and read by the getters; nothing else changes
        /// them.
        /// </summary>
        private bool _isLensCorrectionEnabled;
        private bool _isFaceEnhancerEnabled;
        private bool _isEyesEnlargeEnabled;
        private bool _isColorTemperatureEnabled = true;

        private SettingsWorker()
        {
            var eventAggregator = EventContainer.EventInstance.EventAggregator;
            // PublisherThread runs each handler, and so each change event, on whatever thread
            // published the settings event. The final true keeps a strong reference, so the
            // subscriptions last as long as the singleton.
            eventAggregator.GetEvent<AutoLensCorrectionChanged>().Subscribe(OnAutoLensCorrectionChanged, ThreadOption.PublisherThread, true);
            eventAggregator.GetEvent<FaceEnhancerChanged>().Subscribe(OnFaceEnhancerChanged, ThreadOption.PublisherThread, true);
            eventAggregator.GetEvent<EyesEnlargeChanged>().Subscribe(OnEyesEnlargeChanged, ThreadOption.PublisherThread, true);
        }

        /// <summary>
        /// The subscriptions exist only once this instance has been created, no later than the
        /// first use of Instance. A settings event published before that is not seen.
        /// </summary>
        public static SettingsWorker Instance { get; } = new SettingsWorker();

        public event Action<bool> LensCorrectionChanged;
        public event Action<bool> FaceEnhancerChanged;
        public event Action<bool> EyesEnlargeChanged;

        /// <summary>
        /// No menu item changes the colour temperature; it is always applied.
        /// </summary>
        public event Action<bool> ColorTemperatureChanged;

        public bool IsLensCorrectionEnabled()
        {
            return _isLensCorrectionEnabled;
        }

        public bool IsColorTemperatureEnabled()
        {
            return _isColorTemperatureEnabled;
        }

        public bool IsFaceEnhancerEnabled()
        {
            return _isFaceEnhancerEnabled;
        }

        public bool IsEyesEnlargeEnabled()
        {
            return _isEyesEnlargeEnabled;
        }

        private void OnAutoLensCorrectionChanged(bool isEnabled)
        {
            // The value is stored before the event is raised, so a listener that calls
            // IsLensCorrectionEnabled sees the new value. Publishing the same value again raises
            // the event again.
            _isLensCorrectionEnabled = isEnabled;
            LensCorrectionChanged?.Invoke(isEnabled);
        }

        private void OnFaceEnhancerChanged(bool isEnabled)
        {
            _isFaceEnhancerEnabled = isEnabled;
            FaceEnhancerChanged?.Invoke(isEnabled);
        }

        private void OnEyesEnlargeChanged(bool isEnabled)
        {
            _isEyesEnlargeEnabled = isEnabled;
            EyesEnlargeChanged?.Invoke(isEnabled);
        }
    }
}
