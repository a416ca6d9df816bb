/*
 * Carries a list of Feedback records, encoded as the list count followed by each record's own
 * marshalled form.
 */
using System;
using System.Collections.Generic;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SGetAllFeedback : Message {
    public delegate void Handler(SGetAllFeedback msg);
    public static Handler handler = null;

    public List<Feedback> feedbackList = new List<Feedback>();
    
    public SGetAllFeedback() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 29;
    }

    override public Octets marshal(Octets oc) {
      oc.push(feedbackList.Count);
      foreach (Feedback e in feedbackList) {
        oc.push(e);
      }
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      // For a count of 3, three new Feedback objects are created, each passed to oc.pop and then
      // added at the end of feedbackList. Entries already in the list stay.
      int count = oc.pop_int();
      for (int i = 0; i < count; ++i) {
        Feedback item = new Feedback();
        oc.pop(item);
        feedbackList.Add(item);
      }
      return oc;
    }
  }
}
