/*
 * Declares a loading indicator that is shown with text and hidden explicitly, with an
 * isCancellable flag that defaults to false and a settable CancelEvent handler.
 */
using System;

namespace TotalBattleHelper.Core.Services
{
    public interface ILoaderService
    {
        EventHandler CancelEvent { get; set; }

        void Show(string text, bool isCancellable = false);

        void Hide();
    }
}
