/*
 * Announces a new snail value for a class as two ints, class id then snail, and passes the decoded
 * message to the static handler.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SNailChange : Net.Message {
        public int classId;
        public int snail;
        public delegate void Handler( SNailChange msg );
        public static Handler handler;
        
        public SNailChange() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145766;
        }
        
        /// <summary>
        /// The payload is just these two ints in this order, and unmarshal reads them back the same
        /// way.
        /// </summary>
        public override Octets marshal( Octets os ) {
            os.push( this.classId );
            os.push( this.snail );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.classId = os.pop_int();
            this.snail = os.pop_int();
            return os;
        }
    }
}
