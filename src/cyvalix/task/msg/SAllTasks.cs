/*
 * Carries a list of TaskInfo entries, written as an int count followed by each entry in list
 * order.
 */
using System;
using System.Collections.Generic;
using Net;
using Share;

namespace cyvalix.task.msg {
  public class SAllTasks : Message {
    public delegate void Handler(SAllTasks msg);
    public static Handler handler = null;

    public List<TaskInfo> tasks = new List<TaskInfo>();
    
    public SAllTasks() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // Adding 0 leaves the base 4194304 as the type id.
      return (0x40 << 16) + 0;
    }

    override public Octets marshal(Octets oc) {
      oc.push(tasks.Count);
      foreach (TaskInfo e in tasks) {
        oc.push(e);
      }
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      // Entries are appended to tasks, so a reused message keeps its old entries. A count of 0 or
      // less adds none.
      int count = oc.pop_int();
      for (int i = 0; i < count; ++i) {
        TaskInfo item = new TaskInfo();
        oc.pop(item);
        tasks.Add(item);
      }
      return oc;
    }
  }
}
