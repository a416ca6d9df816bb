/*
 * Serializable review entry used as an element of SGetReviewHistory's list. Its five fields travel
 * in declaration order: the three strings first, then time as an int and approve as a bool.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class ReviewRecord : Marshal {
    public string phoneNumber = String.Empty;
    public string name = String.Empty;
    public string reviewerName = String.Empty;
    public int time;
    public bool approve;
    
    public Octets marshal(Octets oc) {
      oc.push(phoneNumber);
      oc.push(name);
      oc.push(reviewerName);
      oc.push(time);
      oc.push(approve);
      return oc;
    }

    public Octets unmarshal(Octets oc) {
      phoneNumber = oc.pop_string();
      name = oc.pop_string();
      reviewerName = oc.pop_string();
      time = oc.pop_int();
      approve = oc.pop_bool();
      return oc;
    }
  }
}
