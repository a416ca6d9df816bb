/*
 * Carries a phone number and a password as two strings, and unmarshal must pop them in the order
 * marshal pushed them.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class CLogin : Message {
    public delegate void Handler(CLogin msg);
    public static Handler handler = null;

    /// <summary>
    /// Both fields start as String.Empty rather than null, so an unfilled message still has a
    /// string value to push.
    /// </summary>
    public string phoneNumber = String.Empty;
    public string password = String.Empty;
    
    public CLogin() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 0;
    }

    override public Octets marshal(Octets oc) {
      oc.push(phoneNumber);
      oc.push(password);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      phoneNumber = oc.pop_string();
      password = oc.pop_string();
      return oc;
    }
  }
}
