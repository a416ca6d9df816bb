/*
 * A request carrying a phone number and a new password, both strings, encoded phone number first
 * and dispatched to the static handler.
 */
using Share;
namespace cyvalix.online.msg {
    public class CChangePassword : Net.Message {
        public System.String phoneNumber = System.String.Empty;
        public System.String password = System.String.Empty;
        public delegate void Handler( CChangePassword msg );
        public static Handler handler;
        
        public CChangePassword() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 2097174;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.phoneNumber );
            // Both fields are strings, so swapping their order in only one method would exchange
            // them without any decode error.
            os.push( this.password );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.phoneNumber = os.pop_string();
            this.password = os.pop_string();
            return os;
        }
    }
}
