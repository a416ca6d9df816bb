/*
 * Carries one int, leaf, under type id 2097152 plus 17, which is 2097169; marshal writes it and
 * unmarshal reads it back.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SLeafChange : Message {
    public delegate void Handler(SLeafChange msg);
    public static Handler handler = null;

    public int leaf;
    
    public SLeafChange() : base() {

    }

    override public void handle() {
      // Nothing happens on arrival unless handler has been set.
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 17;
    }

    override public Octets marshal(Octets oc) {
      oc.push(leaf);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      leaf = oc.pop_int();
      return oc;
    }
  }
}
