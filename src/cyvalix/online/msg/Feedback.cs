/*
 * Serializable record of one feedback entry rather than a Message, so it has no type id or
 * handler; it is written and read as an element of SGetAllFeedback's list.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class Feedback : Marshal {
    public string phoneNumber = String.Empty;
    public string content = String.Empty;
    public int time;
    
    public Octets marshal(Octets oc) {
      oc.push(phoneNumber);
      oc.push(content);
      oc.push(time);
      return oc;
    }

    public Octets unmarshal(Octets oc) {
      phoneNumber = oc.pop_string();
      content = oc.pop_string();
      time = oc.pop_int();
      return oc;
    }
  }
}
