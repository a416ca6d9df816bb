using Net;
using Share;

namespace cyvalix.online.msg {
  public class SFeedback : Message {
    public delegate void Handler(SFeedback msg);
    public static Handler handler = null;

    /// <summary>
    /// False until unmarshal reads it from the wire.
    /// </summary>
    public bool success;
    
    public SFeedback() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // Id 2097179 (0x20001B).
      return (0x20 << 16) + 27;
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
