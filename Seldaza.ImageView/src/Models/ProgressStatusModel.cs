/*
 * Turns each ProgressStatusChanged aggregator event into the next status text from an
 * ImportProgressStatusCollection and raises it through ExportStatusChanged on the UI thread.
 * ResetStatus raises the collection's first status. The constructor calls it through Init before
 * any caller can assign ExportStatusChanged, so that first raise reaches no handler.
 */
using Common.Infrastructure;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.ProgressOperationEvents;
using Common.Infrastructure.Interfaces;
using Common.Progress;
using Prism.Events;
using System;

namespace Seldaza.ImageView.Models
{
	internal class ProgressStatusModel
	{
		#region Constructors

		internal ProgressStatusModel()
		{
			_eventAggregator = EventContainer.EventInstance.EventAggregator;
			_progressStatusCollection = new ImportProgressStatusCollection();
        
			Init();
		}

		#endregion

		#region Internal Methods
		internal void ResetStatus()
		{
			RaiseExportProgressChanged(_progressStatusCollection.GetFirstStatus());
		}
		#endregion

		#region Private Methods
		private void Init()
		{
			_eventAggregator.GetEvent<ProgressStatusChanged>().Subscribe(OnProgressInfoChanged, ThreadOption.UIThread);
			ResetStatus();
		}

		/// <summary>
		/// The event carries no payload; each occurrence advances the collection by one status.
		/// </summary>
		private void OnProgressInfoChanged()
		{
			RaiseExportProgressChanged(_progressStatusCollection.GetNextStatus());
		}

		private void RaiseExportProgressChanged(string status)
		{
			ExportStatusChanged?.Invoke(status);
		}

		#endregion

		#region Fields
		protected readonly IEventAggregator _eventAggregator;
		protected readonly IProgressStatusCollection _progressStatusCollection;
		#endregion

		#region Events
		internal Action<string> ExportStatusChanged;
		#endregion
    }
}
