/*
 * The reply to CAddLeaf: a success flag, the phone number and number from the request, and a
 * reason string, encoded in that order and dispatched through the static handler.
 */
using Share;
namespace cyvalix.gm.msg {
    public class SAddLeaf : Net.Message {
        public bool success;
        public System.String phoneNumber = System.String.Empty;
        public int number;
        /// <summary>
        /// Starts empty and is sent whatever the success flag says, so receivers see an empty
        /// string when the sender set none.
        /// </summary>
        public System.String reason = System.String.Empty;
        public delegate void Handler( SAddLeaf msg );
        public static Handler handler;
        
        public SAddLeaf() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 4194305;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.success );
            os.push( this.phoneNumber );
            os.push( this.number );
            os.push( this.reason );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.success = os.pop_bool();
            this.phoneNumber = os.pop_string();
            this.number = os.pop_int();
            this.reason = os.pop_string();
            return os;
        }
    }
}
