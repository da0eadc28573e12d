/*
 * Shows one crypt's details and the items it contains, using a CryptModel passed in by navigation.
 * Prepare fills the bindable properties, turning the crypt type enum into a translated label and
 * the level into a string. Tapping an item does not navigate anywhere. ShowItemInfoCommand opens a
 * popup with the item's name and description and a translated Close button.
 */
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using TotalBattleHelper.Core.Models;

namespace TotalBattleHelper.Core.ViewModels
{
    public class CryptDetailsViewModel : BaseViewModel, IMvxViewModel<CryptModel>
    {
        private IMvxAsyncCommand<ItemModel>                         _showItemInfoCommand;
        private MvxObservableCollection<ItemModel>                 _items;
        private string                                              _name;
        private string                                              _icon;
        private string                                              _type;
        private string                                              _background;
        private string                                              _level;

        #region Constructors

        public CryptDetailsViewModel(
            ILoggerFactory   logProvider,
            IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
        }

        #endregion

        #region Functions

        /// <summary>
        /// MvvmCross calls this with the navigation parameter before the view binds. Each property
        /// setter raises a change notification.
        /// </summary>
        public void Prepare(CryptModel crypt)
        {
            Name       = crypt.Name;
            Icon       = crypt.Icon;
            Type       = GetType(crypt.CryptType);
            Background = crypt.Background;
            // Uses the default ToString, so a level of 5 becomes "5" with no grouping or padding.
            Level      = crypt.Level.ToString();

            // Builds a new collection from the crypt's items, replacing any collection an earlier
            // call made.
            Items = new MvxObservableCollection<ItemModel>(crypt.Items);
        }
        
        /// <summary>
        /// Maps each of the four known crypt types to its translated label. Any other enum value
        /// gives an empty string, so the type label shows blank.
        /// </summary>
        private string GetType(Enums.CryptType type)
        {
            switch (type)
            {
                case Enums.CryptType.Arena:  return GetTranslation(Enums.LanguageKey.Arena);
                case Enums.CryptType.Common: return GetTranslation(Enums.LanguageKey.Common);
                case Enums.CryptType.Rare:   return GetTranslation(Enums.LanguageKey.Rare);
                case Enums.CryptType.Epic:   return GetTranslation(Enums.LanguageKey.Epic);
                default: return string.Empty;
            }
        }

        #endregion

        #region Bindings

        public IMvxAsyncCommand<ItemModel> ShowItemInfoCommand
        {
            // Created on the first read and cached, so every binding shares one command instance.
            get => _showItemInfoCommand ?? (_showItemInfoCommand = new MvxAsyncCommand<ItemModel>(async item =>
            {
                LogEvent(nameof(ShowItemInfoCommand), "ITEM_NAME", item.Name);

                await ProcessIsBusy(() =>
                {
                    // The last argument is an empty callback, so closing the popup does nothing
                    // besides closing it.
                    popupService.ShowPopup(item.Name, item.Description, GetTranslation(Enums.LanguageKey.Close), () => { });
                });
            }));
        }

        public MvxObservableCollection<ItemModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        public string Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        public string Background
        {
            get => _background;
            set => SetProperty(ref _background, value);
        }

        public string Level
        {
            get => _level;
            set => SetProperty(ref _level, value);
        }

        #endregion
    }
}
