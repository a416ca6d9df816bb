/*
 * Carries an empty request: nothing is written or read, and handle passes the message to the
 * static handler if one is registered.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class CGetAppliers : Message {
    public delegate void Handler(CGetAppliers msg);
    public static Handler handler = null;
    
    public CGetAppliers() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // Type id 2097152 + 18 = 2097170.
      return (0x20 << 16) + 18;
    }

    override public Octets marshal(Octets oc) {
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      return oc;
    }
  }
}
