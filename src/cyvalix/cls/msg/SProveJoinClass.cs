/*
 * Carries the reply to approving a join request: a success flag, an int class id and a long
 * student id, in that order on both sides, handed to the static handler.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SProveJoinClass : Net.Message {
        /// <summary>
        /// Set by the sender and not checked here, so a failed reply reaches the handler just like
        /// a successful one.
        /// </summary>
        public bool success;
        public int classId;
        public long studentId;
        public delegate void Handler( SProveJoinClass msg );
        public static Handler handler;
        
        public SProveJoinClass() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145734;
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
            this.studentId = os.pop_long();
            return os;
        }
    }
}
