/*
 * Carries a list of AddLeafRecord entries, written as an int count followed by each entry's own
 * marshalled form.
 */
using System;
using System.Collections.Generic;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SGetAddLeafRecord : Message {
    public delegate void Handler(SGetAddLeafRecord msg);
    public static Handler handler = null;

    public List<AddLeafRecord> addLeafList = new List<AddLeafRecord>();
    
    public SGetAddLeafRecord() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 34;
    }

    override public Octets marshal(Octets oc) {
      oc.push(addLeafList.Count);
      foreach (AddLeafRecord e in addLeafList) {
        oc.push(e);
      }
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      // unmarshal appends to the existing list rather than replacing it, so reading into a reused
      // instance keeps its old entries. A count of 0 or less adds nothing.
      int count = oc.pop_int();
      for (int i = 0; i < count; ++i) {
        AddLeafRecord item = new AddLeafRecord();
        oc.pop(item);
        addLeafList.Add(item);
      }
      return oc;
    }
  }
}
