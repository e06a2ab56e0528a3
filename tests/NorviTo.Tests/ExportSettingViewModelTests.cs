/*
 * Drives ExportSettingViewModel through its commands and properties and checks the preset lists,
 * the selection and the stored user presets. xUnit makes a new instance per test, so the
 * constructor's two test-environment calls, the None mode and a fresh view model come before every
 * test. What was stored is read back through a new UserPresetModel.
 */
using Common.Infrastructure.Enums;
using Common.Infrastructure.ImageLogics;
using Seldaza.ExportSetting.Models;
using Seldaza.ExportSetting.ViewModels;
using Xunit;

namespace NorviTo.Tests
{
    public class ExportSettingViewModelTests
    {
        private readonly ExportSettingViewModel _viewModel;

        public ExportSettingViewModelTests()
        {
            TestEnvironment.UseDirectEventDelivery();
            TestEnvironment.UseEmptyAppData();
            ApplicationState.Instance.CurrentMode = ApplicationModesEnum.None;
            _viewModel = new ExportSettingViewModel();
        }

        /// <summary>
        /// A saved preset is named "My Preset", marked IsCreated and selected, and SaveCommand
        /// stays disabled until AcceptPresetCommand runs on it; after that a new UserPresetModel
        /// reads back an equal preset.
        /// </summary>
        [Fact]
        public void SavedPresetWaitsForAcceptanceBeforeAnotherCanBeSaved()
        {
            _viewModel.SaveCommand.Execute(null);

            var saved = Assert.Single(_viewModel.UserPresetCollection);
            Assert.Equal("My Preset", saved.PresetName);
            Assert.True(saved.IsCreated);
            Assert.Same(saved, _viewModel.SelectedPreset);
            Assert.False(_viewModel.SaveCommand.CanExecute(null));

            _viewModel.AcceptPresetCommand.Execute(saved);

            Assert.True(_viewModel.SaveCommand.CanExecute(null));
            Assert.Equal(saved, Assert.Single(new UserPresetModel().GetUserPresetCollection()));
        }

        /// <summary>
        /// CurrentPreset is a copy of the selected preset: editing it leaves the preset at 87 and
        /// clears the selection, and once its values match that preset again it is reselected.
        /// </summary>
        [Fact]
        public void EditThatMatchesAPresetSelectsIt()
        {
            var web = _viewModel.DefaultPresetCollection[0];
            _viewModel.SelectedPreset = web;
            Assert.NotSame(web, _viewModel.CurrentPreset);

            _viewModel.CurrentPreset.Quality = 50;
            Assert.Null(_viewModel.SelectedPreset);
            Assert.Equal(87, web.Quality);

            _viewModel.CurrentPreset.Quality = 87;
            Assert.Same(web, _viewModel.SelectedPreset);
        }

        /// <summary>
        /// The second save follows a quality change so it differs from the first; removing it falls
        /// back to the first user preset, and removing that falls back to the first default.
        /// </summary>
        [Fact]
        public void RemovingSelectsTheFirstUserPresetThenTheFirstDefault()
        {
            _viewModel.SaveCommand.Execute(null);
            var first = _viewModel.SelectedPreset;
            _viewModel.AcceptPresetCommand.Execute(first);
            _viewModel.CurrentPreset.Quality = 50;
            _viewModel.SaveCommand.Execute(null);
            var second = _viewModel.SelectedPreset;

            _viewModel.RemoveCommand.Execute(second);
            Assert.Same(first, _viewModel.SelectedPreset);

            _viewModel.RemoveCommand.Execute(first);
            Assert.Same(_viewModel.DefaultPresetCollection[0], _viewModel.SelectedPreset);
            Assert.Empty(new UserPresetModel().GetUserPresetCollection());
        }

        [Fact]
        public void FileNameShowsInEditModeOnly()
        {
            ApplicationState.Instance.CurrentMode = ApplicationModesEnum.Edit;
            Assert.True(_viewModel.IsFileNameVisible);

            ApplicationState.Instance.CurrentMode = ApplicationModesEnum.View;
            Assert.False(_viewModel.IsFileNameVisible);
            // Restores the mode the constructor sets, since ApplicationState.Instance is shared.
            ApplicationState.Instance.CurrentMode = ApplicationModesEnum.None;
        }
    }
}
