/*
 * Carries no payload: marshal and unmarshal return the buffer unchanged, under type id 2097152
 * plus 30, which is 2097182.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SLoginFinish : Message {
    public delegate void Handler(SLoginFinish msg);
    public static Handler handler = null;
    
    public SLoginFinish() : base() {

    }

    override public void handle() {
      // A null handler means the message is ignored on arrival.
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 30;
    }

    override public Octets marshal(Octets oc) {
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      return oc;
    }
  }
}
