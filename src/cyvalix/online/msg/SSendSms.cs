/*
 * Carries a success flag followed by a reason string; unmarshal reads a bool and then a string, in
 * the order marshal writes them.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SSendSms : Message {
    public delegate void Handler(SSendSms msg);
    public static Handler handler = null;

    public bool success;
    /// <summary>
    /// The String.Empty default keeps the field non-null before unmarshal runs.
    /// </summary>
    public string reason = String.Empty;
    
    public SSendSms() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // Type id 2097163, one above CSendSms's 2097162.
      return (0x20 << 16) + 11;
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
