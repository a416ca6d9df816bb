/*
 * A record of a phone number, a number, a reviewer name and a time, encoded as string, int,
 * string, int. It implements only Marshal, with no type code or handler.
 */
using Share;
namespace cyvalix.online.msg {
    public class AddLeafRecord : Marshal {
        public System.String phoneNumber = System.String.Empty;
        public int number;
        public System.String reviewerName = System.String.Empty;
        public int time;
        public AddLeafRecord() {
        }
        
        public Octets marshal( Octets os ) {
            os.push( this.phoneNumber );
            os.push( this.number );
            os.push( this.reviewerName );
            os.push( this.time );
            return os;
        }
        
        public Octets unmarshal( Octets os ) {
            this.phoneNumber = os.pop_string();
            this.number = os.pop_int();
            this.reviewerName = os.pop_string();
            this.time = os.pop_int();
            return os;
        }
    }
}
