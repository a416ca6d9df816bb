/*
 * Carries one bool, success, which marshal writes and unmarshal reads back. handle passes the
 * message to the static handler when one is set.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SGetLeaf : Message {
    public delegate void Handler(SGetLeaf msg);
    public static Handler handler = null;

    /// <summary>
    /// Defaults to false until unmarshal sets it.
    /// </summary>
    public bool success;
    
    public SGetLeaf() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // 0x20 << 16 plus 35 gives 2097187; 17 is SLeafChange's.
      return (0x20 << 16) + 35;
    }

    override public Octets marshal(Octets oc) {
      oc.push(success);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      success = oc.pop_bool();
      return oc;
    }
  }
}
