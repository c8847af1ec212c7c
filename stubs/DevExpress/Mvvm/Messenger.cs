// Stand-in for DevExpress.Mvvm's messenger (no registry serves DevExpress): handlers registered per
// recipient, message type and token; Send calls each matching handler on the caller's thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
    public interface IMessenger
    {
        void Register(object recipient, object token, Type messageType, Delegate action);
        void Send(object message, Type messageType, object token);
        void Unregister(object recipient, object token, Type messageType, Delegate action);
        void Unregister(object recipient);
    }

    public class Messenger : IMessenger
    {
        class Registration
        {
            public object Recipient, Token;
            public Type MessageType;
            public Delegate Action;
        }

        /// <summary>
        /// Recipients and handlers are held by strong references, so they stay alive until
        /// Unregister. DevExpress's Messenger holds them weakly by default.
        /// </summary>
        readonly List<Registration> registrations = new List<Registration>();

        public static IMessenger Default { get; set; } = new Messenger();

        public void Register(object recipient, object token, Type messageType, Delegate action)
        {
            lock (registrations)
                registrations.Add(new Registration { Recipient = recipient, Token = token, MessageType = messageType, Action = action });
        }

        public void Send(object message, Type messageType, object token)
        {
            List<Registration> targets;
            lock (registrations)
                targets = registrations.Where(r => Equals(r.Token, token) && r.MessageType.IsAssignableFrom(messageType)).ToList();
            foreach (Registration r in targets)
                r.Action.DynamicInvoke(message);
        }

        public void Unregister(object recipient, object token, Type messageType, Delegate action)
        {
            lock (registrations)
                registrations.RemoveAll(r => r.Recipient == recipient && Equals(r.Token, token)
                    && (messageType == null || r.MessageType == messageType) && (action == null || Equals(r.Action, action)));
        }

        public void Unregister(object recipient)
        {
            lock (registrations)
                registrations.RemoveAll(r => r.Recipient == recipient);
        }
    }

    public static class MessengerExtensions
    {
        public static void Register<TMessage>(this IMessenger messenger, object recipient, object token, Action<TMessage> action)
        {
            messenger.Register(recipient, token, typeof(TMessage), action);
        }

        public static void Send<TMessage>(this IMessenger messenger, TMessage message, object token)
        {
            messenger.Send(message, typeof(TMessage), token);
        }

        public static void Unregister<TMessage>(this IMessenger messenger, object recipient, object token)
        {
            messenger.Unregister(recipient, token, typeof(TMessage), null);
        }

        public static void Unregister<TMessage>(this IMessenger messenger, object recipient, object token, Action<TMessage> action)
        {
            messenger.Unregister(recipient, token, typeof(TMessage), action);
        }
    }
}
