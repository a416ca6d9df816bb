/*
 * Carries a request with no payload, so both marshal and unmarshal return the buffer as given.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class CGetAllFeedback : Message {
    public delegate void Handler(CGetAllFeedback msg);
    public static Handler handler = null;
    
    public CGetAllFeedback() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // 0x20 << 16 is 2097152, so the type id is 2097180.
      return (0x20 << 16) + 28;
    }

    override public Octets marshal(Octets oc) {
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      return oc;
    }
  }
}
