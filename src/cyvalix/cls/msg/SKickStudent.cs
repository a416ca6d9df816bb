/*
 * Carries the result of removing a student from a class: a success flag, the class id and the
 * student's long id, serialized in that order and dispatched through the static handler.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SKickStudent : Net.Message {
        public bool success;
        public int classId;
        public long studentId;
        public delegate void Handler( SKickStudent msg );
        public static Handler handler;
        
        public SKickStudent() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145738;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.success );
            os.push( this.classId );
            os.push( this.studentId );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.success = os.pop_bool();
            this.classId = os.pop_int();
            // pop_long pairs with the long push in marshal, so the two must use matching widths.
            this.studentId = os.pop_long();
            return os;
        }
    }
}
