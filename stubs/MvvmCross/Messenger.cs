// Stand-in for the MvvmCross Messenger plugin (its package is not served here). Written from the
// callers in this project: weak subscriptions by default, kept alive by their token, strong ones
// when asked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public enum MvxReference
    {
        Weak,
        Strong
    }

    public abstract class MvxMessage
    {
        public object Sender { get; }

        /// <summary>
        /// There is no null check here; MvvmCross's MvxMessage throws ArgumentNullException for a
        /// null sender.
        /// </summary>
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }
    }

    /// <summary>
    /// Holds the delivery action, so a weak subscription lasts as long as its token.
    /// </summary>
    public sealed class MvxSubscriptionToken
    {
        /// <summary>
        /// MvvmCross's token is IDisposable and unsubscribes when disposed; this one cannot be
        /// disposed, so only Unsubscribe or the collection of a weak subscription ends it.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();
        internal object DeliveryAction { get; }

        internal MvxSubscriptionToken(object deliveryAction)
        {
            DeliveryAction = deliveryAction;
        }
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly Dictionary<Type, Dictionary<Guid, Func<object>>> _subscriptions = new Dictionary<Type, Dictionary<Guid, Func<object>>>();

        /// <summary>
        /// The tag is ignored here; MvvmCross keeps it with the subscription.
        /// </summary>
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage
        {
            Func<object> target;
            if (reference == MvxReference.Strong)
            {
                target = () => deliveryAction;
            }
            else
            {
                var weakAction = new WeakReference(deliveryAction);
                target = () => weakAction.Target;
            }

            var token = new MvxSubscriptionToken(deliveryAction);
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var subscriptions))
                {
                    _subscriptions[typeof(TMessage)] = subscriptions = new Dictionary<Guid, Func<object>>();
                }
                subscriptions[token.Id] = target;
            }
            return token;
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage
        {
            lock (_subscriptions)
            {
                if (subscriptionToken != null && _subscriptions.TryGetValue(typeof(TMessage), out var subscriptions))
                {
                    subscriptions.Remove(subscriptionToken.Id);
                }
            }
        }

        /// <summary>
        /// Delivers to the live subscribers of this message type and drops the collected ones.
        /// </summary>
        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            List<Action<TMessage>> actions;
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var subscriptions))
                {
                    return;
                }
                foreach (var dead in subscriptions.Where(x => x.Value() == null).Select(x => x.Key).ToList())
                {
                    subscriptions.Remove(dead);
                }
                actions = subscriptions.Values.Select(x => x() as Action<TMessage>).Where(x => x != null).ToList();
            }
            actions.ForEach(x => x(message));
        }
    }
}
