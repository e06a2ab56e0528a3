/*
 * Top-level update model exposing the current view and the dialog setting, with events for
 * finishing, view changes and showing the description.
 */
using System;

namespace Common.Update.Models.Interfaces
{
    public interface IUpdateModel
    {
        object GetCurrentView();
        void SetDialogState(bool canShowDialogAfterCheck);

        event EventHandler UpdateFinished;
        event EventHandler ViewChanged;
        event EventHandler DescriptionShowed;
    }
}
