using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garmerel.Utils
{
    /// <summary>
    /// A value that tells its listeners when it changes.
    /// </summary>
    [Serializable]
    public class NotifiableValue<T>
    {
        [SerializeField] private T _value;
        [SerializeField] private T _lastValue;

        public event Action<T> OnChanged;

        public NotifiableValue(T value)
        {
            _value = value;
            _lastValue = value;
        }

        public T Get()
        {
            return _value;
        }

        // The value before the last change.
        public T GetLastValue()
        {
            return _lastValue;
        }

        public void Set(T value)
        {
            if (EqualityComparer<T>.Default.Equals(_value, value))
                return;
            ForceSet(value);
        }

        // Stores and notifies even when the value is unchanged (e.g. a list edited in place).
        public void ForceSet(T value)
        {
            _lastValue = _value;
            _value = value;
            if (OnChanged != null)
                OnChanged(value);
        }
    }
}
