// Plain stand-in for PixelCrushers' message system: listeners by message and parameter (empty
// parameter hears every parameter), messages delivered at once to every matching handler.
using System.Collections.Generic;

namespace PixelCrushers
{
    public interface IMessageHandler
    {
        void OnMessage(MessageArgs messageArgs);
    }

    public class MessageArgs
    {
        public string message;
        public string parameter;
        public object[] values;
    }

    public class StringField
    {
        public string value;

        public StringField(string value)
        {
            this.value = value;
        }

        public string text => value;

        public override string ToString() => value;
    }

    public static class MessageSystem
    {
        private class Listener
        {
            public IMessageHandler handler;
            public string message;
            public string parameter;
        }

        private static readonly List<Listener> _listeners = new List<Listener>();

        public static void AddListener(IMessageHandler handler, string message, string parameter)
        {
            _listeners.Add(new Listener { handler = handler, message = message, parameter = parameter });
        }

        public static void RemoveListener(IMessageHandler handler, string message, string parameter)
        {
            _listeners.RemoveAll(l => l.handler == handler && l.message == message && l.parameter == parameter);
        }

        public static void RemoveListener(IMessageHandler handler)
        {
            _listeners.RemoveAll(l => l.handler == handler);
        }

        public static void SendMessage(object sender, string message, string parameter, params object[] values)
        {
            // A destroyed component stops hearing, as it would in the engine.
            _listeners.RemoveAll(l => l.handler is UnityEngine.Object o && o == null);
            var args = new MessageArgs { message = message, parameter = parameter, values = values };
            // Delivered over a copy, so handlers may add or remove listeners meanwhile; one removed
            // during the delivery no longer hears it.
            foreach (var l in _listeners.ToArray())
            {
                if (l.message == message && (string.IsNullOrEmpty(l.parameter) || l.parameter == parameter)
                    && _listeners.Contains(l))
                {
                    l.handler.OnMessage(args);
                }
            }
        }
    }
}

