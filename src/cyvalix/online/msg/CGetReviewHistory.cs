/*
 * Carries a request with no fields; marshal and unmarshal return the buffer unchanged.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class CGetReviewHistory : Message {
    public delegate void Handler(CGetReviewHistory msg);
    public static Handler handler = null;
    
    public CGetReviewHistory() : base() {

    }

    /// <summary>
    /// One static handler serves every instance, and a null handler means the message is ignored.
    /// </summary>
    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 31;
    }

    override public Octets marshal(Octets oc) {
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      return oc;
    }
  }
}
