/*
 * A request carrying a phone number and an int number, encoded as a string then an int and handed
 * to the static handler when received.
 */
using Share;
namespace cyvalix.gm.msg {
    public class CAddLeaf : Net.Message {
        public System.String phoneNumber = System.String.Empty;
        public int number;
        public delegate void Handler( CAddLeaf msg );
        public static Handler handler;
        
        public CAddLeaf() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 4194304;
        }
        
        public override Octets marshal( Octets os ) {
            // SAddLeaf echoes these two fields in the same order, after its success flag.
            os.push( this.phoneNumber );
            os.push( this.number );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.phoneNumber = os.pop_string();
            this.number = os.pop_int();
            return os;
        }
    }
}
