/*
 * Carries one content string under type id 2097152 plus 16, which is 2097168. handle passes it to
 * the static handler if one is set.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SShowAlert : Message {
    public delegate void Handler(SShowAlert msg);
    public static Handler handler = null;

    /// <summary>
    /// Starts as String.Empty, not null, until unmarshal assigns it.
    /// </summary>
    public string content = String.Empty;
    
    public SShowAlert() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 16;
    }

    override public Octets marshal(Octets oc) {
      oc.push(content);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      content = oc.pop_string();
      return oc;
    }
  }
}
