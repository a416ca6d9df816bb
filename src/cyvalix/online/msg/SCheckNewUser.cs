/*
 * Carries one bool, newUser, which marshal writes and unmarshal reads back. The field stays false
 * until unmarshal sets it.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SCheckNewUser : Message {
    public delegate void Handler(SCheckNewUser msg);
    public static Handler handler = null;

    public bool newUser;
    
    public SCheckNewUser() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // 0x20 << 16 is 2097152, so this type id is 2097161.
      return (0x20 << 16) + 9;
    }

    override public Octets marshal(Octets oc) {
      oc.push(newUser);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      newUser = oc.pop_bool();
      return oc;
    }
  }
}
