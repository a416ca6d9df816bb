/*
 * Carries an applier id and an approve flag. marshal writes the long and then the bool, and
 * unmarshal must read them in that order.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class CUpdateApplier : Message {
    public delegate void Handler(CUpdateApplier msg);
    public static Handler handler = null;

    public long applierId;
    public bool approve;
    
    public CUpdateApplier() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // Type id 2097172; SUpdateApplier carries the same two fields under 2097173.
      return (0x20 << 16) + 20;
    }

    override public Octets marshal(Octets oc) {
      oc.push(applierId);
      oc.push(approve);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      applierId = oc.pop_long();
      approve = oc.pop_bool();
      return oc;
    }
  }
}
