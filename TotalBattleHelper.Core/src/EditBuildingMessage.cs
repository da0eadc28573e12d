/*
 * A messenger message whose only payload is its sender.
 */
using MvvmCross.Plugin.Messenger;

namespace TotalBattleHelper.Core
{
    public class EditBuildingMessage : MvxMessage
    {
        public EditBuildingMessage(object sender) : base(sender)
        {
        }
    }
}
