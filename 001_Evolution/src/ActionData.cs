/*
 * Wraps an action's sender, name, state and optional tag in a message fixed at construction, which
 * is dispatched once through the application's named action channels.
 */
using System;
using UnityEngine;

namespace Evolution
{
	public class ActionData
	{
		public object Sender { get; private set; }

		public string Name { get; private set; }

		public ActionState State { get; private set; }

		public object Tag { get; private set; }

		private bool _HasBeenSent = false;

		public ActionData(object sender, string name, ActionState state, object tag = null)
		{
			Sender = sender;
			Name = name;
			State = state;
			Tag = tag;
		}

		public void Send(string channel = "DEFAULT")
		{
			// A second Send throws, so each instance reaches a channel at most once; repeating an
			// action needs a new ActionData.
			if (_HasBeenSent)
				throw new InvalidOperationException("Cannot sent a ActionData twice");

			_HasBeenSent = true;

			// Send
			EvoApplication.ActionChannels.Invoke(channel, this);
		}

		public override string ToString()
		{
			return string.Format("[Sender:{0} Name:{1} State:{2} Tag:{3}]", new object[4]
			{
				Sender,
				Name,
				State,
				Tag
			});
		}
	}
}
