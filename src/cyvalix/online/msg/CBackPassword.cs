/*
 * A request carrying only a phone number, written and read as one string and passed to the static
 * handler on receipt.
 */
using Share;
namespace cyvalix.online.msg {
    public class CBackPassword : Net.Message {
        public System.String phoneNumber = System.String.Empty;
        public delegate void Handler( CBackPassword msg );
        public static Handler handler;
        
        public CBackPassword() {
        }
        
        /// <summary>
        /// Runs the callback stored in the shared static field; a null field means the request is
        /// ignored.
        /// </summary>
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 2097166;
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
