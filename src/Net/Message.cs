using System;
using Net;
using Share;

namespace Net
{
	/// <summary>
	/// Message
	/// </summary>
	public abstract class Message : Marshal
	{
		/// <summary>
		/// session.
		/// </summary>
		protected Session session;
		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <returns>The type. </returns>
		public abstract int getType();
		/// <summary>
		/// do Handler the message.
		/// </summary>
		public abstract void handle  ();
		/// <summary>
		/// Marshal this.
		/// </summary>
		public abstract Octets marshal   ( Octets oc );
		/// <summary>
		/// Unmarshal this.
		/// </summary>
		public abstract Octets unmarshal ( Octets oc );
		/// <summary>
		/// Initializes a new instance of the <see cref="Net.Message"/> class.
		/// </summary>
		protected Message(){}
		/// <summary>
		/// Sends the response.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void sendResponse(Message msg)
		{
			// sendResponse requires setSession to have been called first; otherwise it fails here
			// and nothing is sent.
			if(this.session == null)
			{
				throw new Exception("not associate with a session");
			}
			this.session.Send(msg);
		}
		/// <summary>
		/// Sets the session.
		/// </summary>
		/// <param name="session">Session.</param>
		public void setSession(Session session)
		{
			this.session = session;
		}
		/// <summary>
		/// Gets the session.
		/// </summary>
		/// <returns>The session.</returns>
		public Session getSession()
		{
			return this.session;
		}
		/// <summary>
		/// the message will be dispatched to the background service..
		/// </summary>
		public void dispatch()
		{
			// There is no null check here, so calling dispatch before setSession throws
			// NullReferenceException. The manager receives both the session and this message.
			this.session.Manager.dispatchMessage(this.session, this);
		}
	}
}
