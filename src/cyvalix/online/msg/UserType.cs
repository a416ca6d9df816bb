/*
 * Carries one int, type, as a Message with id 2097157, and declares constants for its values from
 * VISTOR = 0 to ADMIN = 5.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class UserType : Message {
    public delegate void Handler(UserType msg);
    public static Handler handler = null;

    public const int VISTOR = 0;
    public const int STUDENT = 1;
    public const int TEACHER = 2;
    public const int TEACHER_IN_REVIEW = 3;
    public const int OPERATOR = 4;
    public const int ADMIN = 5;
    /// <summary>
    /// Marshalled as a plain int, so a value outside 0 to 5 is written and read back unchanged.
    /// </summary>
    public int type;
    
    public UserType() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 5;
    }

    override public Octets marshal(Octets oc) {
      oc.push(type);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      type = oc.pop_int();
      return oc;
    }
  }
}
