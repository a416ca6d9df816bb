/*
 * A request carrying a phone number and a password, encoded as two strings in that order and
 * handed to the static handler.
 */
using Share;
namespace cyvalix.online.msg {
    public class CCreateUser : Net.Message {
        public System.String phoneNumber = System.String.Empty;
        public System.String password = System.String.Empty;
        public delegate void Handler( CCreateUser msg );
        public static Handler handler;
        
        public CCreateUser() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 2097154;
        }
        
        /// <summary>
        /// Same layout as CChangePassword, so only the getType value tells the two apart.
        /// </summary>
        public override Octets marshal( Octets os ) {
            os.push( this.phoneNumber );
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
