/*
 * View-model contract for the update flow: it sets the dialog state and raises finish and
 * description events.
 */
using System;

namespace Common.Update.ViewModels.Interfaces
{
    public interface IUpdateViewModel
    {
        void SetDialogState(bool canShowDialogAfterCheck);

        event EventHandler UpdateFinished;
        event EventHandler DescriptionShowed;
    }
}
