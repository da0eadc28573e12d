/*
 * Wraps one resource building for display. The constructor turns a resource type into a localized
 * name and an icon key, and builds the "Level n" and "Count n" captions from the text provider.
 * Edit and delete taps do not act locally: they publish a message carrying this instance through
 * the shared messenger, so whichever subscriber owns the building list handles the change. Count
 * and Level are plain auto-properties, so changing them later neither refreshes the captions nor
 * notifies bindings; only CountText and LevelText raise change notifications.
 */
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using TotalBattleHelper.Core.Enums;

namespace TotalBattleHelper.Core.Models
{
    public class BuildingModel : MvxViewModel
    {
        private readonly IMvxMessenger _messenger;
        private readonly IMvxTextProvider _textProvider;

        private IMvxCommand _editCommand;
        private IMvxCommand _deleteCommand;

        private string _countText;
        private string _levelText;

        #region Properties

        public string Icon { get; set; }
        public string Name { get; set; }
        public ResourceType Type { get; set; }
        public int Count { get; set; }
        public int Level { get; set; }

        #endregion

        /// <summary>
        /// Localized prefixes are looked up with empty namespace and type names, so only the key
        /// picks the text. For a level of 3, the caption is the "Level" translation followed by "
        /// 3".
        /// </summary>
        public BuildingModel(ResourceType type, int level, int count, IMvxMessenger messenger, IMvxTextProvider textProvider)
        {
            _messenger = messenger;
            _textProvider = textProvider;

            Icon = GetBuildingIcon(type);
            Name = GetBuildingName(type);
            Type = type;
            Level = level;
            LevelText = $"{textProvider.GetText(string.Empty, string.Empty, "Level")} {level}";
            Count = count;
            CountText = $"{textProvider.GetText(string.Empty, string.Empty, "Count")} {count}";
        }

        /// <summary>
        /// Maps each of the five handled resource types to a text-provider key. Any other value
        /// yields an empty name rather than throwing.
        /// </summary>
        private string GetBuildingName(ResourceType resourceType)
        {
            switch (resourceType)
            {
                case ResourceType.Lumber:
                    return _textProvider.GetText(string.Empty, string.Empty, "LumberjacksHouse");
                case ResourceType.Iron:
                    return _textProvider.GetText(string.Empty, string.Empty, "Foundry");
                case ResourceType.Stone:
                    return _textProvider.GetText(string.Empty, string.Empty, "StonecuttersHouse");
                case ResourceType.Food:
                    return _textProvider.GetText(string.Empty, string.Empty, "FarmersHouse");
                case ResourceType.Silver:
                    return _textProvider.GetText(string.Empty, string.Empty, "Mansion");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns an icon resource name for each handled resource type. Unknown types give an
        /// empty string.
        /// </summary>
        private string GetBuildingIcon(ResourceType resourceType)
        {
            switch (resourceType)
            {
                case ResourceType.Lumber:
                    return "ic_lumberjacks_house";
                case ResourceType.Iron:
                    return "ic_foundry";
                case ResourceType.Stone:
                    return "ic_stonecutters_house";
                case ResourceType.Food:
                    return "ic_farmers_house";
                case ResourceType.Silver:
                    return "ic_mansion";
                default:
                    return string.Empty;
            }
        }

        #region Commands

        /// <summary>
        /// Created on first access and then cached. The message is built with this instance, so
        /// subscribers receive the model itself rather than a copy of its values.
        /// </summary>
        public IMvxCommand EditCommand => _editCommand ?? (_editCommand = new MvxCommand(() =>
        {
            _messenger.Publish(new EditBuildingMessage(this));
        }));

        public IMvxCommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new MvxCommand(() =>
        {
            _messenger.Publish(new DeleteBuildingMessage(this));
        }));
        #endregion

        #region Properties

        /// <summary>
        /// Reassigning either caption raises property-changed through SetProperty, so bound views
        /// update.
        /// </summary>
        public string CountText
        {
            get => _countText;
            set => SetProperty(ref _countText, value);
        }

        public string LevelText
        {
            get => _levelText;
            set => SetProperty(ref _levelText, value);
        }
        #endregion
    }
}
