/*
 * Checks that a progress status model cycles through five status texts as processing-step events
 * are published and starts again on reset. It also checks that the menu view model's toggle
 * commands flip the shared settings and put a check mark in their titles. Each class sets up
 * direct event delivery in its constructor, so published events reach the models before the
 * assertions run. Settings live in the SettingsWorker singleton, so a test that toggles a setting
 * has to leave it as it found it.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.ProgressOperationEvents;
using Common.Settings;
using Seldaza.ImageView.Models;
using Seldaza.ImageView.ViewModels;
using Xunit;

namespace NorviTo.Tests
{
    public class ProgressStatusModelTests
    {
        public ProgressStatusModelTests()
        {
            // Runs before any model is created or any event is fetched, so every subscription the
            // models make uses the direct delivery.
            TestEnvironment.UseDirectEventDelivery();
        }

        [Fact]
        public void EachProcessingStepShowsTheNextTextAndTheCycleStartsAgain()
        {
            var model = new ProgressStatusModel();
            var statuses = new List<string>();
            // Each text the model reports is appended in order.
            model.ExportStatusChanged += statuses.Add;

            // The test expects the reset to report the first text itself, as statuses[0].
            model.ResetStatus();
            for (int step = 0; step < 5; step++)
            {
                EventContainer.EventInstance.EventAggregator.GetEvent<ProgressStatusChanged>().Publish();
            }
            model.ResetStatus();

            // Trace: the reset gives statuses[0], the five publishes give statuses[1] to
            // statuses[5], and the second reset gives statuses[6]. The first five texts must be
            // distinct, and statuses[5] must equal statuses[0], so the cycle is five long and
            // wraps around.
            Assert.Equal(5, statuses.Take(5).Distinct().Count());
            Assert.Equal(statuses[0], statuses[5]);
            Assert.Equal(statuses[0], statuses[6]);
        }
    }

    public class MenuViewModelTests
    {
        private readonly MenuViewModel _menu;

        public MenuViewModelTests()
        {
            TestEnvironment.UseDirectEventDelivery();
            _menu = new MenuViewModel();
        }

        [Fact]
        public void FaceEnhancementTogglesItsCheckMarkAndEyesEnlargement()
        {
            // Expects face enhancement off at the start; toggling twice below leaves the singleton
            // setting off again for later tests.
            Assert.False(SettingsWorker.Instance.IsFaceEnhancerEnabled());
            Assert.Equal("Face Enhancement", _menu.FaceEnhancerTitle);
            Assert.False(_menu.IsEyesEnlargeEnabled);

            // Turning face enhancement on is expected to enable eyes enlargement too.
            _menu.FaceEnhancerCommand.Execute(null);
            Assert.True(SettingsWorker.Instance.IsFaceEnhancerEnabled());
            Assert.Equal("✔ Face Enhancement", _menu.FaceEnhancerTitle);
            Assert.True(_menu.IsEyesEnlargeEnabled);

            _menu.FaceEnhancerCommand.Execute(null);
            Assert.False(SettingsWorker.Instance.IsFaceEnhancerEnabled());
            Assert.Equal("Face Enhancement", _menu.FaceEnhancerTitle);
            Assert.False(_menu.IsEyesEnlargeEnabled);
        }

        [Fact]
        public void LensCorrectionAndEyesEnlargementToggleTheirSettings()
        {
            // Each command is run twice in this test, so both settings end where they began.
            _menu.LensCorrectionCommand.Execute(null);
            _menu.EyesEnlargeCommand.Execute(null);
            Assert.Equal("✔ Automatic Lens Correction", _menu.LensCorrectionTitle);
            Assert.Equal("✔ Eyes Enlargement", _menu.EyesEnlargeTitle);
            Assert.True(SettingsWorker.Instance.IsLensCorrectionEnabled());

            _menu.LensCorrectionCommand.Execute(null);
            _menu.EyesEnlargeCommand.Execute(null);
            Assert.Equal("Automatic Lens Correction", _menu.LensCorrectionTitle);
            // The second toggle of eyes enlargement is checked through the setting rather than the
            // title.
            Assert.False(SettingsWorker.Instance.IsEyesEnlargeEnabled());
        }
    }
}
