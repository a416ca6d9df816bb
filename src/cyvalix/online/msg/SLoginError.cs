/*
 * Carries one int code and declares named constants for its values, from SERVER_ERROR = -1 to
 * WRONG_PASSWORD = 5.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SLoginError : Message {
    public delegate void Handler(SLoginError msg);
    public static Handler handler = null;

    public const int SERVER_ERROR = -1;
  
    public const int OK = 0;
    public const int INVALID_PHONENUMBER = 1;
    public const int INVALID_PASSWORD = 2;

    public const int INVALID_EMAIL = 2;
    public const int DUPLICATE_USER = 3;
    public const int USER_NOT_EXIST = 4;
    public const int WRONG_PASSWORD = 5;

  
    /// <summary>
    /// Written and read as a plain int, so a value outside the constants passes through unchanged.
    /// </summary>
    public int code;
    
    public SLoginError() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // Type id 2097156.
      return (0x20 << 16) + 4;
    }

    override public Octets marshal(Octets oc) {
      oc.push(code);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      code = oc.pop_int();
      return oc;
    }
  }
}
