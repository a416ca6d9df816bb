/*
 * Carries one bool, success, which marshal writes and unmarshal reads back.
 */
using Net;
using Share;

namespace cyvalix.task.msg {
  public class SAddTask : Message {
    public delegate void Handler(SAddTask msg);
    public static Handler handler = null;

    public bool success;
    
    public SAddTask() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // 0x40 << 16 is 4194304, so the type id is 4194306, one above CAddTask's.
      return (0x40 << 16) + 2;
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
