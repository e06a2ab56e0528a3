/*
 * Backs a menu of three image-processing toggles (lens correction, face enhancement and eyes
 * enlargement) on top of a MenuModel that holds their on/off state. A command flips the state in
 * the model and then rebuilds that item's title. SettingsWorker change events rebuild the same
 * titles, so every title reads the model rather than a local flag. Eyes enlargement is enabled
 * only while face enhancement is on. Lens correction is enabled or disabled each time the model
 * reports a finished image, based on whether StateHelper treats its file extension as raw.
 */
using System.IO;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Seldaza.ImageView.Models;
using Common.Localization;
using Common.Plugin;
using Common.Settings;
using Common.MVVM;
using Seldaza.UI.Helpers;
using Prism.Commands;

namespace Seldaza.ImageView.ViewModels
{
	public class MenuViewModel : ObservableItem
	{
		private readonly MenuModel _model;

		private string _lensCorrectionTitle;
		private string _faceEnhancerTitle;
		private string _eyesEnlargeTitle;

		private bool _isEyesEnlargeEnabled;
		private bool _isLensCorrectionEnabled;

		private bool _autoLensCorrectionState;
		private bool _faceEnhancerState;
		private bool _eyesEnlargeState;

		private bool _isApplyToAllVisibile;

		public MenuViewModel()
		{
			// The model must exist before Init runs, because Init reads its states and subscribes
			// to its ImageProcessFinish event.
			_model = new MenuModel();
			Init();
		}

		public bool IsLensCorrectionEnabled
		{
			get
			{
				return _isLensCorrectionEnabled;
			}
			set
			{
				_isLensCorrectionEnabled = value;
				RaisePropertyChanged();
			}
		}

		public bool IsEyesEnlargeEnabled
		{
			get
			{
				return _isEyesEnlargeEnabled;
			}
			set
			{
				_isEyesEnlargeEnabled = value;
				RaisePropertyChanged();
			}
		}

		public string LensCorrectionTitle
		{
			set
			{
				_lensCorrectionTitle = value;
				RaisePropertyChanged(() => LensCorrectionTitle);
			}
			get
			{
				return _lensCorrectionTitle;
			}
		}

		public string FaceEnhancerTitle
		{
			set
			{
				_faceEnhancerTitle = value;
				RaisePropertyChanged();
			}
			get
			{
				return _faceEnhancerTitle;
			}
		}

		public string EyesEnlargeTitle
		{
			set
			{
				_eyesEnlargeTitle = value;
				RaisePropertyChanged();
			}
			get
			{
				return _eyesEnlargeTitle;
			}
		}

		public DelegateCommand LensCorrectionCommand
		{
			get
			{
				return new DelegateCommand(OnLensCorrection);
			}
		}

		public DelegateCommand FaceEnhancerCommand
		{
			get
			{
				return new DelegateCommand(OnFaceEnhancer);
			}
		}

		public DelegateCommand EyesEnlargeCommand
		{
			get
			{
				return new DelegateCommand(OnEyesEnlarge);
			}
		}
			
		private bool IsCanEyesEnlarge()
		{
			return IsEyesEnlargeEnabled;
		}

		public DelegateCommand ApplyToAllCommand
		{
			get
			{
				return new DelegateCommand(OnApplyToAll);
			}
		}

		private void Init()
		{
			SetLensCorrectionTitle();
			SetFaceEnhancerTitle();
			SetEyesEnlargeTitle();
			_autoLensCorrectionState = _model.IsLensCorrectionEnabled();
			_faceEnhancerState = _model.IsFaceEnhancerEnabled();
			_eyesEnlargeState = _model.IsEyesEnlargeEnabled();
			SettingsWorker.Instance.LensCorrectionChanged += OnLensCorrectionChanged;
			SettingsWorker.Instance.FaceEnhancerChanged += OnFaceEnhancerChanged;
			SettingsWorker.Instance.EyesEnlargeChanged += OnEyesEnlargeChanged;

			// Eyes enlargement starts enabled only if face enhancement is already on, and
			// OnFaceEnhancerChanged keeps the two in step afterwards.
			IsEyesEnlargeEnabled = _faceEnhancerState;
			_model.ImageProcessFinish += OnImageProcessFinish;
		}

		private void OnImageProcessFinish(IFullImage image)
		{
			// A null image leaves IsLensCorrectionEnabled at its previous value; otherwise the
			// extension of the original URI, such as ".CR2" for photo.CR2, is passed to
			// StateHelper.IsRaw and its answer becomes the flag.
			if (image != null)
			{
				var ext = Path.GetExtension(image.OriginalUri.OriginalString);
				bool isEnabled = StateHelper.IsRaw(ext);
				IsLensCorrectionEnabled = isEnabled;
			}
		}

		private void OnApplyToAll()
		{
			_model.ApplyToAll();
		}

		private void OnLensCorrection()
		{
			_model.ChangeLensCorrectionState();
			// The title is rebuilt after the toggle so it shows the model's new state; rebuilding
			// it first would show the old one.
			SetLensCorrectionTitle();
		}

		private void OnFaceEnhancer()
		{
			_model.ChangeFaceEnhancerState();
			SetFaceEnhancerTitle();
		}

		private void OnEyesEnlarge()
		{
			_model.ChangeEyesEnlargeState();
			SetEyesEnlargeTitle();
		}

		private void SetLensCorrectionTitle()
		{
			var prefix = TranslatorExtension.Translate("Automatic Lens Correction");
			// When the model reports the feature on, the translated text gets a check mark and a
			// space in front of it; otherwise the bare translated text is shown.
			LensCorrectionTitle = _model.IsLensCorrectionEnabled() ? $"✔ {prefix}" : $"{prefix}";
		}

		private void SetFaceEnhancerTitle()
		{
			var prefix = TranslatorExtension.Translate("Face Enhancement");
			FaceEnhancerTitle = _model.IsFaceEnhancerEnabled() ? $"✔ {prefix}" : $"{prefix}";
		}

		private void SetEyesEnlargeTitle()
		{
			var prefix = TranslatorExtension.Translate("Eyes Enlargement");
			EyesEnlargeTitle = _model.IsEyesEnlargeEnabled() ? $"✔ {prefix}" : $"{prefix}";
		}

		private void OnLensCorrectionChanged(bool isEnabled)
		{
			_autoLensCorrectionState = isEnabled;
			SetLensCorrectionTitle();
		}

		private void OnFaceEnhancerChanged(bool isEnabled)
		{
			_faceEnhancerState = isEnabled;
			SetFaceEnhancerTitle();
			// Turning face enhancement off also disables the eyes enlargement item, without
			// changing the eyes enlargement state itself.
			IsEyesEnlargeEnabled = isEnabled;
		}

		private void OnEyesEnlargeChanged(bool isEnabled)
		{
			_eyesEnlargeState = isEnabled;
			SetEyesEnlargeTitle();
		}
	}
}
