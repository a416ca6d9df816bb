/*
 * Carries one bool, correct, written by marshal and read by unmarshal. It has the same layout as
 * SCheckBackupPasswordSms but type id 2097165.
 */
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SCheckSms : Message {
    public delegate void Handler(SCheckSms msg);
    public static Handler handler = null;

    /// <summary>
    /// False until unmarshal assigns it.
    /// </summary>
    public bool correct;
    
    public SCheckSms() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 13;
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
