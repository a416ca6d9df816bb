/*
 * Carries a list of ReviewRecord entries: an int count first, then each record in list order.
 * unmarshal rebuilds them in that same order.
 */
using System;
using System.Collections.Generic;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SGetReviewHistory : Message {
    public delegate void Handler(SGetReviewHistory msg);
    public static Handler handler = null;

    public List<ReviewRecord> reviewList = new List<ReviewRecord>();
    
    public SGetReviewHistory() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 32;
    }

    override public Octets marshal(Octets oc) {
      oc.push(reviewList.Count);
      foreach (ReviewRecord e in reviewList) {
        oc.push(e);
      }
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      // New records are appended, so a reused message keeps its earlier entries ahead of the ones
      // read. A count of 0 or less adds none.
      int count = oc.pop_int();
      for (int i = 0; i < count; ++i) {
        ReviewRecord item = new ReviewRecord();
        oc.pop(item);
        reviewList.Add(item);
      }
      return oc;
    }
  }
}
