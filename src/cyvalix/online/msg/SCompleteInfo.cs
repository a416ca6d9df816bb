/*
 * Carries a success flag and a user profile: type, name, sex flag, province id, school name and
 * grade. marshal pushes them in declaration order and unmarshal pops the same seven values in that
 * order. A new field must go at the same position in both methods.
 */
using System;
using Net;
using Share;

namespace cyvalix.online.msg {
  public class SCompleteInfo : Message {
    public delegate void Handler(SCompleteInfo msg);
    public static Handler handler = null;

    public bool success;
    public int userType;
    public string name = String.Empty;
    public bool male;
    public int provinceId;
    public string schoolName = String.Empty;
    public int grade;
    
    public SCompleteInfo() : base() {

    }

    override public void handle() {
      if (handler != null) {
        handler(this);
      }
    }

    override public int getType() {
      // Type id 2097159.
      return (0x20 << 16) + 7;
    }

    override public Octets marshal(Octets oc) {
      oc.push(success);
      oc.push(userType);
      oc.push(name);
      oc.push(male);
      oc.push(provinceId);
      oc.push(schoolName);
      oc.push(grade);
      return oc;
    }

    override public Octets unmarshal(Octets oc) {
      success = oc.pop_bool();
      userType = oc.pop_int();
      name = oc.pop_string();
      male = oc.pop_bool();
      provinceId = oc.pop_int();
      schoolName = oc.pop_string();
      grade = oc.pop_int();
      return oc;
    }
  }
}
