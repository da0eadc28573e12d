/*
 * A messenger message whose only payload is its sender.
 */
using MvvmCross.Plugin.Messenger;

namespace TotalBattleHelper.Core
{
    public class DeleteBuildingMessage : MvxMessage
    {
        public DeleteBuildingMessage(object sender) : base(sender)
        {
        }
    }
}
