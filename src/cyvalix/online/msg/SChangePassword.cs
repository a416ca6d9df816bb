/*
 * Carries a success flag followed by a phone number and a password. unmarshal pops a bool and then
 * two strings, in the same order marshal pushes them.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SChangePassword : Message {
    public delegate void Handler(SChangePassword msg);
    public static Handler handler = null;

    public bool success;
    /// <summary>
    /// Both string fields start as String.Empty rather than null.
    /// </summary>
    public string phoneNumber = String.Empty;
    public string password = String.Empty;
    
    public SChangePassword() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // 2097152 plus 23 gives 2097175.
      return (0x20 << 16) + 23;
    }

    override public Octets marshal(Octets oc) {
      oc.push(success);
      oc.push(phoneNumber);
      oc.push(password);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      success = oc.pop_bool();
      phoneNumber = oc.pop_string();
      password = oc.pop_string();
      return oc;
    }
  }
}
