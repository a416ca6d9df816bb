/*
 * Carries an error code, a role id, a phone number and a password. marshal writes an int, a long
 * and two strings, and unmarshal reads the same types in the same order.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SCreateUser : Message {
    public delegate void Handler(SCreateUser msg);
    public static Handler handler = null;

    public int errorCode;
    /// <summary>
    /// roleId is a long, so it is read with pop_long; reading it as an int would misalign every
    /// field after it.
    /// </summary>
    public long roleId;
    public string phoneNumber = String.Empty;
    public string password = String.Empty;
    
    public SCreateUser() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 3;
    }

    override public Octets marshal(Octets oc) {
      oc.push(errorCode);
      oc.push(roleId);
      oc.push(phoneNumber);
      oc.push(password);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      errorCode = oc.pop_int();
      roleId = oc.pop_long();
      phoneNumber = oc.pop_string();
      password = oc.pop_string();
      return oc;
    }
  }
}
