/*
 * Carries a single free-text feedback string, written and read as the only field and passed to the
 * static handler if one is assigned.
 */
using Share;
namespace cyvalix.online.msg {
    public class CFeedback : Net.Message {
        public System.String feedback = System.String.Empty;
        public delegate void Handler( CFeedback msg );
        public static Handler handler;
        
        public CFeedback() {
        }
        
        /// <summary>
        /// The handler is read when handle runs, so a handler set later never sees messages handled
        /// before it was assigned.
        /// </summary>
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 2097178;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.feedback );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.feedback = os.pop_string();
            return os;
        }
    }
}
