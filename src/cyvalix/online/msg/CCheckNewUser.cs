/*
 * A request carrying one phone number string, encoded alone and dispatched to the static handler
 * on receipt.
 */
using Share;
namespace cyvalix.online.msg {
    public class CCheckNewUser : Net.Message {
        public System.String phoneNumber = System.String.Empty;
        public delegate void Handler( CCheckNewUser msg );
        public static Handler handler;
        
        public CCheckNewUser() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            // This code is what distinguishes the request from CBackPassword, which has the
            // identical single-string layout.
            return 2097160;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.phoneNumber );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.phoneNumber = os.pop_string();
            return os;
        }
    }
}
