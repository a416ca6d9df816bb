/*
 * Carries an applier id and an approve flag in the same field order as CUpdateApplier: the long
 * first, then the bool.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SUpdateApplier : Message {
    public delegate void Handler(SUpdateApplier msg);
    public static Handler handler = null;

    public long applierId;
    public bool approve;
    
    public SUpdateApplier() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // Type id 2097173, the next one after CUpdateApplier's 2097172.
      return (0x20 << 16) + 21;
    }

    override public Octets marshal(Octets oc) {
      oc.push(applierId);
      oc.push(approve);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      // Reading in any other order would misread both fields.
      applierId = oc.pop_long();
      approve = oc.pop_bool();
      return oc;
    }
  }
}
