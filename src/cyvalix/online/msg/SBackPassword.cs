/*
 * Carries a success flag and a reason string, written and read in that order under type id
 * 2097167.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SBackPassword : Message {
    public delegate void Handler(SBackPassword msg);
    public static Handler handler = null;

    public bool success;
    /// <summary>
    /// Defaults to String.Empty, so a message that was never unmarshalled still pushes a string.
    /// </summary>
    public string reason = String.Empty;
    
    public SBackPassword() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 15;
    }

    override public Octets marshal(Octets oc) {
      oc.push(success);
      oc.push(reason);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      success = oc.pop_bool();
      reason = oc.pop_string();
      return oc;
    }
  }
}
