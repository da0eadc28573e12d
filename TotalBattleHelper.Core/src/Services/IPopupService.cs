/*
 * Declares the contract for dialogs, toasts, snack bars and selection or text-input popups, whose
 * buttons report back only through parameterless callbacks.
 */
using System.Collections.Generic;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.Services
{
    public interface IPopupService
    {
        /// <summary>
        /// Callbacks carry no text, so these properties are the interface's only way to read
        /// entered input back.
        /// </summary>
        string InputText_1 { get; set; }
        string InputText_2 { get; set; }

        /// <summary>
        /// The second button is optional, with null text and action by default, and the popup is
        /// cancelable unless false is passed.
        /// </summary>
        void ShowPopup(string title, string content, string firstButtonText, System.Action firstButtonAction, string secondButtonText = null, System.Action secondButtonAction = null, bool isCancelable = true);

        void ShowToast(string message, bool isLongToastLength = false);
        void ShowSnackBar(object view, string message, int lengthIndefinite, string actionText = "", System.Action action = null);
        void ShowCheckBoxPopup(string title, List<CheckBoxModel> items, System.Action actionSave, System.Action actionCancel);
        void ShowRadioGroupPopup(string title, List<RadioModel> items, System.Action actionSave, System.Action actionCancel);
        void ShowInputPopup(string title, string buttonText, System.Action buttonAction, InputType inputType, string inputText = "");
        void ShowInputPopup2(string title, string inputTitle_1, string inputTitle_2, string buttonText, System.Action buttonAction, InputType inputType_1, InputType inputType_2, string inputText_1 = "", string inputText_2 = "");
    }
}
