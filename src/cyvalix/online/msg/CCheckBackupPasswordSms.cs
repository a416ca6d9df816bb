/*
 * A request carrying a phone number and an sms string, encoded in that order and handed to the
 * static handler. Its layout matches CCheckSms, but it has its own type code.
 */
using Share;
namespace cyvalix.online.msg {
    public class CCheckBackupPasswordSms : Net.Message {
        public System.String phoneNumber = System.String.Empty;
        public System.String sms = System.String.Empty;
        public delegate void Handler( CCheckBackupPasswordSms msg );
        public static Handler handler;
        
        public CCheckBackupPasswordSms() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 2097176;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.phoneNumber );
            os.push( this.sms );
            return os;
        }
        
        /// <summary>
        /// Both fields are strings, so a swapped order would decode without error but exchange the
        /// values.
        /// </summary>
        public override Octets unmarshal( Octets os ) {
            this.phoneNumber = os.pop_string();
            this.sms = os.pop_string();
            return os;
        }
    }
}
