/*
 * Carries the login result: an error code and a role id followed by profile fields. marshal pushes
 * nine values and unmarshal pops them in exactly the same order. That order differs from
 * SCompleteInfo's for the fields both share, so each message keeps its own sequence.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SLogin : Message {
    public delegate void Handler(SLogin msg);
    public static Handler handler = null;

    public int errorCode;
    public long roleId;
    public string name = String.Empty;
    public int grade;
    public int provinceId;
    public string schoolName = String.Empty;
    public int userType;
    public int leaf;
    public bool male;
    
    public SLogin() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // Type id 2097153.
      return (0x20 << 16) + 1;
    }

    override public Octets marshal(Octets oc) {
      oc.push(errorCode);
      oc.push(roleId);
      oc.push(name);
      oc.push(grade);
      oc.push(provinceId);
      oc.push(schoolName);
      oc.push(userType);
      oc.push(leaf);
      oc.push(male);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      errorCode = oc.pop_int();
      // Reads a long, not an int, to match the long pushed at this position.
      roleId = oc.pop_long();
      name = oc.pop_string();
      grade = oc.pop_int();
      provinceId = oc.pop_int();
      schoolName = oc.pop_string();
      userType = oc.pop_int();
      leaf = oc.pop_int();
      male = oc.pop_bool();
      return oc;
    }
  }
}
