/*
 * Carries a task name and an explain string. marshal writes them in that order and unmarshal reads
 * them back the same way.
 */
using System;
using Net;
using Share;

namespace cyvalix.task.msg {
  public class CAddTask : Message {
    public delegate void Handler(CAddTask msg);
    public static Handler handler = null;

    public string name = String.Empty;
    public string explain = String.Empty;
    
    public CAddTask() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // Task messages use 0x40 << 16, which is 4194304, so this id is 4194305.
      return (0x40 << 16) + 1;
    }

    override public Octets marshal(Octets oc) {
      oc.push(name);
      oc.push(explain);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      name = oc.pop_string();
      explain = oc.pop_string();
      return oc;
    }
  }
}
