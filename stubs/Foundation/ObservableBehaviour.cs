// Stand-in for the Foundation toolkit's data binding (namespace Foundation.Databinding): no views
// are bound. NotifyProperty raises OnBindingUpdate with an ObservableMessage that names the member
// and carries its new value, for whoever listens in code.
using System;
using UnityEngine;

namespace Foundation.Databinding
{
    public class ObservableMessage
    {
        public ObservableMessage(object sender, string name, object value)
        {
            Sender = sender;
            Name = name;
            Value = value;
        }

        public object Sender { get; private set; }

        public string Name { get; private set; }

        /// <summary>The value as it was passed: an int passed in comes out as a boxed int.</summary>
        public object Value { get; private set; }
    }

    public abstract class ObservableBehaviour : MonoBehaviour
    {
        public event Action<ObservableMessage> OnBindingUpdate;

        public void NotifyProperty(string memberName, object value)
        {
            var handler = OnBindingUpdate;
            if (handler != null)
            {
                handler(new ObservableMessage(this, memberName, value));
            }
        }

        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
