/*
 * Carries the reply to denying a join request: a success flag, the class id and the student id,
 * serialized in that order and routed to a static callback.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SDenyJoinClass : Net.Message {
        public bool success;
        public int classId;
        public long studentId;
        public delegate void Handler( SDenyJoinClass msg );
        public static Handler handler;
        
        public SDenyJoinClass() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145736;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.success );
            os.push( this.classId );
            // studentId is a long, so the compiler picks the long overload of push here, and
            // unmarshal must read it back with pop_long.
            os.push( this.studentId );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.success = os.pop_bool();
            this.classId = os.pop_int();
            this.studentId = os.pop_long();
            return os;
        }
    }
}
