/*
 * Carries one bool, correct, as its whole payload, under type id 2097152 plus 25, which is
 * 2097177.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SCheckBackupPasswordSms : Message {
    public delegate void Handler(SCheckBackupPasswordSms msg);
    public static Handler handler = null;

    public bool correct;
    
    public SCheckBackupPasswordSms() : base() {

    }

    override public void handle() {
      // While handler is null, an arriving message of this type is discarded without error.
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 25;
    }

    override public Octets marshal(Octets oc) {
      oc.push(correct);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      correct = oc.pop_bool();
      return oc;
    }
  }
}
