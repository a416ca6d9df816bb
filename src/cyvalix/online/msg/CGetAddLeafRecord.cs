/*
 * Carries a request with no payload: marshal and unmarshal return the buffer untouched, and the
 * type id is 2097152 (0x20 << 16) plus 33.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class CGetAddLeafRecord : Message {
    public delegate void Handler(CGetAddLeafRecord msg);
    public static Handler handler = null;
    
    public CGetAddLeafRecord() : base() {

    }

    override public void handle() {
      // Incoming instances are dropped silently while handler is null.
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 33;
    }

    override public Octets marshal(Octets oc) {
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      return oc;
    }
  }
}
