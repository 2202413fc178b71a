// Stand-in for UniRx's ReactiveProperty: setting a new value notifies the subscribers.
using System;
using System.Collections.Generic;

namespace UniRx
{
	public class ReactiveProperty<T>
	{
		T value;
		readonly List<Action<T>> observers = new List<Action<T>>();

		public T Value
		{
			get { return value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
				this.value = value;
				foreach (var o in observers.ToArray()) o(value);
			}
		}

		/// <summary>Calls onNext at once with the current value, then on every change until disposed.</summary>
		public IDisposable Subscribe(Action<T> onNext)
		{
			observers.Add(onNext);
			onNext(value);
			return new Subscription(() => observers.Remove(onNext));
		}
	}

	class Subscription : IDisposable
	{
		readonly Action dispose;
		public Subscription(Action dispose) { this.dispose = dispose; }
		public void Dispose() { dispose(); }
	}
}
