/*
 * Notifies of a new applier for a class with an int class id and a long role id, in that order,
 * and dispatches the message to the static handler.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SNewApplier : Net.Message {
        public int classId;
        public long roleId;
        public delegate void Handler( SNewApplier msg );
        public static Handler handler;
        
        public SNewApplier() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145743;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.classId );
            os.push( this.roleId );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.classId = os.pop_int();
            // Role ids are longs here, so pop_long is required to stay aligned with marshal.
            this.roleId = os.pop_long();
            return os;
        }
    }
}
