/*
 * Carries one phone number string under type id 2097152 plus 10, which is 2097162; marshal writes
 * it and unmarshal reads it back.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class CSendSms : Message {
    public delegate void Handler(CSendSms msg);
    public static Handler handler = null;

    /// <summary>
    /// Starts as String.Empty, so an unfilled message still has a non-null value to push.
    /// </summary>
    public string phoneNumber = String.Empty;
    
    public CSendSms() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 10;
    }

    override public Octets marshal(Octets oc) {
      oc.push(phoneNumber);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      phoneNumber = oc.pop_string();
      return oc;
    }
  }
}
