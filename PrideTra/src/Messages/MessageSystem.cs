/*
 * Static, type-keyed publish/subscribe hub: listeners register a callback for one exact IMessage
 * type, optionally bound to a sender, and broadcasts dispatch by the message's runtime type. All
 * state lives in one static dictionary of listener lists, so registrations outlive any instance
 * and must be removed explicitly. Hook events let outside observers see additions, repeat
 * additions, removals and broadcasts.
 */
using System;
using System.Collections.Generic;

namespace PrideTra.Messages
{
	public sealed class MessageSystem
	{
		public struct Listener
		{
			public Delegate CallBack
			{
				get;
				set;
			}

			public Object Sender
			{
				get;
				set;
			}
		}

		/// <summary>
		/// One list per exact message type; a key exists only while its list is non-empty, since
		/// RemoveListener deletes emptied entries.
		/// </summary>
		private static readonly Dictionary<Type, List<Listener>> _allListeners = new Dictionary<Type, List<Listener>>();

		public delegate void BroadCastHandler(BroadCastEventArgs e);
		public delegate void AddListenerHandler(AddListenerEventArgs e);
		public delegate void RemoveListenerHandler(RemoveListenerEventArgs e);

		public delegate void Callback(IMessage message, Object sender);
		public delegate void GenericCallback<T>(T message, Object sender) where T : IMessage;
        
		public static event AddListenerHandler OnListenerAdded;
		public static event AddListenerHandler OnDoubleListenerAdded;
		public static event RemoveListenerHandler OnListenerRemoved;
		public static event BroadCastHandler OnBroadcast;

		public static void AddListener<T>(GenericCallback<T> callBack, Object sender = null) where T : IMessage
		{
			AddListener(typeof(T), new Listener { CallBack = callBack, Sender = sender });
		}

		public static void AddListener(Type type, Callback callback, Object sender = null)
		{
			// Matches the interface by simple name, so a type counts only if it implements an
			// interface called IMessage.
			if(type.GetInterface(nameof(IMessage)) != null)
			{
				AddListener(type, new Listener() { CallBack = callback, Sender = sender });
			}
			else
			{
				UnityEngine.Debug.LogErrorFormat("Trying to add listener for '{0}', but that type does not implement the IMessage interface.", type.FullName);
			}
		}

		private static void AddListener(Type type, Listener listener)
		{
			// The first listener for a type raises OnListenerAdded; any later one, even with a
			// different callback, raises OnDoubleListenerAdded instead.
			if(!_allListeners.TryGetValue(type, out var listeners))
			{
				listeners = new List<Listener>();
				_allListeners.Add(type, listeners);

				if(OnListenerAdded != null)
				{
					OnListenerAdded.Invoke(new AddListenerEventArgs(type, listener));
				}
			}
			else
			{
				if(OnDoubleListenerAdded != null)
				{
					OnDoubleListenerAdded.Invoke(new AddListenerEventArgs(type, listener));
				}
			}
			// Duplicates are not rejected: registering the same callback twice makes it run twice
			// per broadcast.
			listeners.Add(listener);
		}
		public static void RemoveListener<T>(GenericCallback<T> callBack, Object sender = null) where T : IMessage
		{
			RemoveListener(typeof(T), callBack, sender);
		}

		public static void RemoveListener(Type type, Callback callback, Object sender = null)
		{
			RemoveListener(type, (Delegate)callback, sender);
		}

		private static void RemoveListener(Type type, Delegate callback, Object sender)
		{
			if(_allListeners.TryGetValue(type, out var listeners))
			{
				// Walks backwards so RemoveAt does not shift unvisited entries; every entry with
				// the same sender reference and an equal delegate is removed, duplicates included.
				for(var i = listeners.Count - 1; i >= 0; --i)
				{
					if(listeners[i].Sender == sender)
					{
						if(listeners[i].CallBack == callback)
						{
							if(OnListenerRemoved != null)
							{
								OnListenerRemoved.Invoke(new RemoveListenerEventArgs(type, callback, sender));
							}
			
							listeners.RemoveAt(i);
						}
					}
				}

				if(listeners.Count == 0)
				{
					_allListeners.Remove(type);
				}
			}
		}

		public static void BroadCastToAll<T>(T message, Object sender = null) where T : IMessage
		{
			BroadCast(message, sender, true);
		}

		public static void BroadCastToOthers<T>(T message, Object sender) where T : IMessage
		{
			BroadCast(message, sender, false);
		}

		private static void BroadCast<T>(T message, Object sender, bool broadCastToSelf) where T : IMessage
		{
			// The runtime type decides: listeners registered for a base type or interface of the
			// message are not reached.
			var type = message.GetType();
			
			if(OnBroadcast != null)
			{
				OnBroadcast.Invoke(new BroadCastEventArgs(type));
			}
			
			foreach(var kvp in _allListeners)
			{
				if(type != kvp.Key)
				{
					continue;
				}
				
				CallTheCallbacks(message, kvp.Value, sender, broadCastToSelf);
				// Stopping right after dispatch means a callback that adds a new type to the
				// dictionary does not break this enumeration.
				break;
			}
		}

		private static void CallTheCallbacks<T>(T message, List<Listener> listeners, Object sender, bool broadCastToSelf) where T : IMessage
		{
			// Snapshot taken before invoking, so callbacks may add or remove listeners for this
			// type without disturbing the loop.
			var callbacks = new List<Listener>();
			foreach (var listener in listeners)
			{
				// A listener bound to a sender hears only that sender: bound to A, a broadcast
				// from B skips it and one from A reaches it; unbound listeners hear everyone.
				if (listener.Sender != null && listener.Sender != sender)
				{
					continue;
				}

				// BroadCastToOthers skips callbacks whose instance target is the broadcasting
				// object itself.
				if (!broadCastToSelf && listener.CallBack.Target == sender)
				{
					continue;
				}

				callbacks.Add(listener);
			}

			foreach (var listener in callbacks)
			{
				// Generic callbacks match only when their registered type equals T; any other
				// callback is treated as the untyped Callback.
				if (listener.CallBack is GenericCallback<T> genericCallback)
				{
					genericCallback.Invoke(message, sender);
				}
				else
				{
					(listener.CallBack as Callback).Invoke(message, sender);
				}
			}
		}

		public class AddListenerEventArgs
		{
			public Type Type
			{
				get;
				private set;
			}
			
			public Listener Listener
			{
				get;
				private set;
			}
			
			public AddListenerEventArgs(Type t, Listener l)
			{
				Type = t;
				Listener = l;
			}
		}
		
		public class RemoveListenerEventArgs
		{
			public Type Type
			{
				get;
				private set;
			}
			
			public Delegate Callback
			{
				get;
				private set;
			}
			
			public Object Sender
			{
				get;
				private set;
			}

			public RemoveListenerEventArgs(Type t, Delegate d, Object s)
			{
				Type = t;
				Callback = d;
				Sender = s;
			}
		}
		
		public class BroadCastEventArgs
		{
			public Type Type
			{
				get;
				private set;
			}
			
			public BroadCastEventArgs(Type t)
			{
				Type = t;
			}
		}
	}
}
