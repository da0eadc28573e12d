/*
 * Shows dialogs, toasts and snackbars for shared code, each on the UI thread of whichever activity
 * is current when the method is called. Each method puts its work in a try whose catch is empty,
 * so callers get no error back. The try covers reading the activity and posting the work; when the
 * call comes from another thread, the posted lambda runs later, outside it. Choice dialogs write
 * the user's picks straight into the passed models. Input dialogs store the typed text in
 * InputText_1 and InputText_2 before calling the caller's action, which reads it from there. Every
 * dialog gets an OnShowListener that colors its buttons and can focus a text field.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Google.Android.Material.Dialog;
using Google.Android.Material.Snackbar;
using MvvmCross;
using MvvmCross.Localization;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using TotalBattleHelper.Core.Enums;
using TotalBattleHelper.Core.Models;
using TotalBattleHelper.Core.Services;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace TotalBattleHelper.Droid.Services
{
    public class PopupService : IPopupService
    {
        /// <summary>
        /// Supplies the Save and Cancel labels, looked up by LanguageKey name with empty namespace
        /// and type keys.
        /// </summary>
        private readonly IMvxTextProvider _textProvider;
        /// <summary>
        /// Keeps the last toast so the next one can cancel it. It is only read and written inside
        /// UI-thread lambdas.
        /// </summary>
        private Toast toast;
        /// <summary>
        /// Set by the positive button of both input dialogs just before buttonAction runs. It keeps
        /// its value until the next input dialog is confirmed.
        /// </summary>
        public string InputText_1 { get; set; }
        /// <summary>
        /// Set only by ShowInputPopup2, from its second field.
        /// </summary>
        public string InputText_2 { get; set; }

        public PopupService()
        {
            // Resolved once, when the service is built, so the text provider must be registered in
            // the IoC container first.
            _textProvider = Mvx.IoCProvider.Resolve<IMvxTextProvider>();
        }

        /// <summary>
        /// Shows a message dialog. The first button is always the positive one. isCancelable set to
        /// false stops the back key and outside taps from closing the dialog.
        /// </summary>
        public void ShowPopup(string title, string content, string firstButtonText, Action firstButtonAction, string secondButtonText, Action secondButtonAction, bool isCancelable = true)
        {
            try
            {
                Activity context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

                context.RunOnUiThread(() =>
                {
                    AlertDialog.Builder builder = new MaterialAlertDialogBuilder(context, Resource.Style.Dialog)
                        .SetTitle(title).SetMessage(content).SetPositiveButton(firstButtonText, (s, e) => { firstButtonAction.Invoke(); }).SetCancelable(isCancelable);

                    // The negative button is added only when it has both a non-empty label and an
                    // action. Otherwise the dialog has a single button.
                    if (!string.IsNullOrEmpty(secondButtonText) && secondButtonAction != null)
                    {
                        builder.SetNegativeButton(secondButtonText, (s, e) => { secondButtonAction.Invoke(); });
                    }

                    AlertDialog dialog = builder.Create();

                    dialog.SetOnShowListener(new OnShowListener(dialog));

                    dialog.Show();
                });
            }
            catch (Exception)
            {

            }
        }

        public void ShowToast(string message, bool isLongDuration = false)
        {
            try
            {
                Activity context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

                context.RunOnUiThread(() =>
                {
                    // Cancelling the previous toast makes a new message replace it at once instead
                    // of waiting in a queue behind it.
                    toast?.Cancel();

                    toast = Toast.MakeText(context, message, isLongDuration ? ToastLength.Long : ToastLength.Short);
                    toast.Show();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// view must be an Android View, because it is cast directly. lengthIndefinite is passed
        /// unchanged as the Snackbar duration, so the Snackbar length constants or a time in
        /// milliseconds can be used.
        /// </summary>
        public void ShowSnackBar(object view, string message, int lengthIndefinite, string actionText = "", Action action = null)
        {
            try
            {
                Activity context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

                context.RunOnUiThread(() =>
                {
                    Snackbar snackbar = Snackbar.Make((View)view, message, lengthIndefinite);

                    // An action button appears only when an action is given. Its label is
                    // actionText, which is empty by default.
                    if (action != null)
                    {
                        snackbar.SetAction(actionText, s => { action.Invoke(); });
                    }

                    snackbar.Show();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows a checklist built from the models: each Name becomes colored HTML text, and each
        /// IsChecked sets the starting tick.
        /// </summary>
        public void ShowCheckBoxPopup(string title, List<CheckBoxModel> filters, Action actionSave, Action actionCancel)
        {
            try
            {
                Activity context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

                context.RunOnUiThread(() =>
                {
                    AlertDialog dialog = new MaterialAlertDialogBuilder(context, Resource.Style.Dialog).SetTitle(title)
                        .SetMultiChoiceItems(filters.Select(x => GetHtmlText(x.Name)).ToArray(), filters.Select(x => x.IsChecked).ToArray(), new EventHandler<DialogMultiChoiceClickEventArgs>((s, e) =>
                        {
                            // Each tick writes to the model at the same index straight away, so
                            // the change is kept even if Cancel is pressed. actionCancel must
                            // restore earlier states if that is wanted.
                            CheckBoxModel checkbox = filters.ElementAt(e.Which);
                            checkbox.IsChecked = e.IsChecked;
                        })).SetPositiveButton(_textProvider.GetText("", "", LanguageKey.Save.ToString()), new EventHandler<DialogClickEventArgs>((s, e) => { actionSave.Invoke(); }))
                        .SetNegativeButton(_textProvider.GetText("", "", LanguageKey.Cancel.ToString()), new EventHandler<DialogClickEventArgs>((s, e) => { actionCancel.Invoke(); })).Create();

                    dialog.SetOnShowListener(new OnShowListener(dialog));

                    dialog.Show();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows a single-choice list built from the models. FindIndex returns -1 when no item has
        /// IsSelected set, and then the list opens with nothing chosen.
        /// </summary>
        public void ShowRadioGroupPopup(string title, List<RadioModel> items, Action actionSave, Action actionCancel)
        {
            try
            {
                Activity context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

                context.RunOnUiThread(() =>
                {
                    AlertDialog dialog = new MaterialAlertDialogBuilder(context, Resource.Style.Dialog).SetTitle(title)
                    .SetSingleChoiceItems(items.Select(x => GetHtmlText(x.Name)).ToArray(), items.FindIndex(x => x.IsSelected), new EventHandler<DialogClickEventArgs>((s, e) =>
                    {
                        // All items are cleared before the tapped one is set, so exactly one stays
                        // selected. For example, with three items and a tap on index 2, the flags
                        // become false, false, true. As with the checklist, this is written before
                        // Save or Cancel.
                        for (int i = 0; i < items.Count; i++)
                        {
                            items[i].IsSelected = false;
                        }

                        RadioModel item = items.ElementAt(e.Which);
                        item.IsSelected = true;
                    })).SetPositiveButton(_textProvider.GetText("", "", LanguageKey.Save.ToString()), new EventHandler<DialogClickEventArgs>((s, e) => { actionSave.Invoke(); }))
                    .SetNegativeButton(_textProvider.GetText("", "", LanguageKey.Cancel.ToString()), new EventHandler<DialogClickEventArgs>((s, e) => { actionCancel.Invoke(); }))
                    .Create();

                    dialog.SetOnShowListener(new OnShowListener(dialog));

                    dialog.Show();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows a single text field inside the custom_input_popup layout, filled with inputText
        /// and limited to the keyboard type that GetInputType maps from inputType.
        /// </summary>
        public void ShowInputPopup(string title, string buttonText, Action buttonAction, InputType inputType, string inputText = "")
        {
            try
            {
                Activity context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

                context.RunOnUiThread(() =>
                {
                    View view = LayoutInflater.From(context).Inflate(Resource.Layout.custom_input_popup, null);

                    EditText editText = view.FindViewById<EditText>(Resource.Id.edit_text);
                    editText.Text = inputText;
                    editText.InputType = GetInputType(inputType);

                    AlertDialog dialog = new MaterialAlertDialogBuilder(context, Resource.Style.Dialog)
                        .SetTitle(title)
                        .SetView(view)
                        .SetPositiveButton(buttonText, new EventHandler<DialogClickEventArgs>((s, e) =>
                        {
                            // The text is stored before buttonAction runs, so the action can read
                            // InputText_1.
                            InputText_1 = editText.Text;
                            buttonAction.Invoke();
                            ((AlertDialog)s).Hide();
                        }))
                        .SetNegativeButton(_textProvider.GetText("", "", LanguageKey.Cancel.ToString()), new EventHandler<DialogClickEventArgs>((s, e) =>
                        {
                            ((AlertDialog)s).Cancel();
                        })).Create();

                    // Passing the field makes the listener focus it, put the cursor at the end and
                    // open the keyboard.
                    dialog.SetOnShowListener(new OnShowListener(dialog, editText));

                    dialog.Show();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works like ShowInputPopup with two titled fields, each with its own starting text and
        /// input type. Only the first field gets focus when the dialog opens.
        /// </summary>
        public void ShowInputPopup2(string title, string inputTitle_1, string inputTitle_2, string buttonText, Action buttonAction, InputType inputType_1, InputType inputType_2, string inputText_1 = "", string inputText_2 = "")
        {
            try
            {
                Activity context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

                context.RunOnUiThread(() =>
                {
                    View view = LayoutInflater.From(context).Inflate(Resource.Layout.custom_input_popup_2, null);

                    TextView title_1 = view.FindViewById<TextView>(Resource.Id.title_1);
                    title_1.Text = inputTitle_1;

                    EditText editText_1 = view.FindViewById<EditText>(Resource.Id.edit_text_1);
                    editText_1.Text = inputText_1;
                    editText_1.InputType = GetInputType(inputType_1);

                    TextView title_2 = view.FindViewById<TextView>(Resource.Id.title_2);
                    title_2.Text = inputTitle_2;

                    EditText editText_2 = view.FindViewById<EditText>(Resource.Id.edit_text_2);
                    editText_2.Text = inputText_2;
                    editText_2.InputType = GetInputType(inputType_2);

                    AlertDialog dialog = new MaterialAlertDialogBuilder(context, Resource.Style.Dialog)
                        .SetTitle(title)
                        .SetView(view)
                        .SetPositiveButton(buttonText, new EventHandler<DialogClickEventArgs>((s, e) =>
                        {
                            // Both values are stored before the action runs, even when only one of
                            // them changed.
                            InputText_1 = editText_1.Text;
                            InputText_2 = editText_2.Text;

                            buttonAction.Invoke();
                            ((AlertDialog)s).Hide();
                        }))
                        .SetNegativeButton(_textProvider.GetText("", "", LanguageKey.Cancel.ToString()), new EventHandler<DialogClickEventArgs>((s, e) =>
                        {
                            ((AlertDialog)s).Cancel();
                        })).Create();

                    dialog.SetOnShowListener(new OnShowListener(dialog, editText_1));

                    dialog.Show();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps the shared input type to Android flags. For example, Decimal combines the number
        /// class with the decimal flag, so a value such as 12.5 can be typed. Number allows digits
        /// only. Any other value gives a text field that capitalizes the start of sentences.
        /// </summary>
        private InputTypes GetInputType(InputType inputType)
        {
            switch (inputType)
            {
                case InputType.Decimal:
                    return InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                case InputType.Number:
                    return InputTypes.ClassNumber;
                default:
                    return InputTypes.ClassText | InputTypes.TextFlagCapSentences;
            }
        }

        /// <summary>
        /// Wraps the text in a font tag with a fixed color and parses it as HTML. The text is
        /// inserted without escaping, so any markup in a name is interpreted.
        /// </summary>
        private ISpanned GetHtmlText(string text)
        {
            // On API 24 and later the overload with flags is used. Older versions only have the
            // single-argument form, which is marked obsolete.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N)
            {
                return Html.FromHtml("<font color='#4B2727'>" + text + "</font>", FromHtmlOptions.ModeLegacy);
            }
            else
            {
#pragma warning disable CS0618 // Type or member is obsolete
                return Html.FromHtml("<font color='#4B2727'>" + text + "</font>");
#pragma warning restore CS0618 // Type or member is obsolete
            }
        }

        /// <summary>
        /// Styles a dialog once it is shown. GetButton only returns the buttons after the dialog
        /// has been shown, which is why this runs from the show listener.
        /// </summary>
        private class OnShowListener : Java.Lang.Object, IDialogInterfaceOnShowListener
        {
            private readonly AlertDialog _alertDialog;
            private readonly EditText _editText;

            public OnShowListener(AlertDialog alertDialog, EditText editText = null)
            {
                _alertDialog = alertDialog;
                _editText = editText;
            }

            public void OnShow(IDialogInterface dialog)
            {
                Activity context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

                // GetButton returns null for a button that was never set, such as the missing
                // negative button in a single-button ShowPopup, hence the null checks below.
                Button positiveButton = _alertDialog.GetButton((int)DialogButtonType.Positive);
                Button negativeButton = _alertDialog.GetButton((int)DialogButtonType.Negative);

                Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)context.GetSystemService(Context.InputMethodService);

                if (positiveButton != null)
                {
                    positiveButton.SetTextColor(Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(context, Resource.Color.light_blue_700))));
                }

                if (negativeButton != null)
                {
                    negativeButton.SetTextColor(Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(context, Resource.Color.false_colorPrimary))));
                }

                if (_editText != null)
                {
                    _editText.RequestFocus();
                    // Putting the cursor after the filled-in text lets the user add to it or
                    // delete it straight away.
                    _editText.SetSelection(_editText.Text.Length);
                    // The Implicit flag asks for the keyboard without forcing it, so the system
                    // may decline, for example when a hardware keyboard is attached.
                    imm.ShowSoftInput(_editText, Android.Views.InputMethods.ShowFlags.Implicit);
                }
            }
        }
    }
}
