/*
 * Wraps a single Class record; marshal and unmarshal leave the class's encoding to the Octets push
 * and pop calls for that object.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SJoinClass : Net.Message {
        public Class clz = new Class();
        public delegate void Handler( SJoinClass msg );
        public static Handler handler;
        
        public SJoinClass() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145765;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.clz );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            // Fills the Class created by the field initializer in place rather than creating a new
            // one.
            os.pop( this.clz );
            return os;
        }
    }
}
