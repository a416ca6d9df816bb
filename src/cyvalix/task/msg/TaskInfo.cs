using System;
using Share;

namespace cyvalix.task.msg {
  /// <summary>
  /// A nested record inside SAllTasks: name, then explain, as CAddTask sends them.
  /// </summary>
  public class TaskInfo : Marshal {
    public string name = String.Empty;
    public string explain = String.Empty;

    public Octets marshal(Octets oc) {
      oc.push(name);
      oc.push(explain);
      return oc;
    }

    public Octets unmarshal(Octets oc) {
      name = oc.pop_string();
      explain = oc.pop_string();
      return oc;
    }
  }
}
