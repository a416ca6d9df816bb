/*
 * Carries a set of ApplierInfo entries, written as the set's Count followed by each entry in the
 * set's enumeration order.
 */
using System;
using System.Collections.Generic;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SGetAppliers : Message {
    public delegate void Handler(SGetAppliers msg);
    public static Handler handler = null;

    /// <summary>
    /// A HashSet keeps no fixed order, so entries can be marshalled in a different order from the
    /// one in which they were added.
    /// </summary>
    public HashSet<ApplierInfo> appliers = new HashSet<ApplierInfo>();
    
    public SGetAppliers() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      return (0x20 << 16) + 19;
    }

    override public Octets marshal(Octets oc) {
      oc.push(appliers.Count);
      foreach (ApplierInfo e in appliers) {
        oc.push(e);
      }
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      // A count of 0 or less adds nothing.
      int count = oc.pop_int();
      for (int i = 0; i < count; ++i) {
        ApplierInfo item = new ApplierInfo();
        oc.pop(item);
        // HashSet.Add ignores an entry equal to one already present, so Count can end below
        // the count read.
        appliers.Add(item);
      }
      return oc;
    }
  }
}
