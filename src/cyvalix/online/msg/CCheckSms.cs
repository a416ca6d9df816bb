/*
 * A request carrying a phone number and an sms string, both encoded as strings in that order and
 * passed to the static handler when one is set.
 */
using Share;
namespace cyvalix.online.msg {
    public class CCheckSms : Net.Message {
        public System.String phoneNumber = System.String.Empty;
        public System.String sms = System.String.Empty;
        public delegate void Handler( CCheckSms msg );
        public static Handler handler;
        
        public CCheckSms() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            // This code, not the payload, tells it apart from CCheckBackupPasswordSms, whose
            // fields are identical.
            return 2097164;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.phoneNumber );
            os.push( this.sms );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.phoneNumber = os.pop_string();
            this.sms = os.pop_string();
            return os;
        }
    }
}
