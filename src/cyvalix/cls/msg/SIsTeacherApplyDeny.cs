/*
 * Carries one bool, deny, written and read as the only field and passed to the static handler if
 * one is assigned.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SIsTeacherApplyDeny : Net.Message {
        public bool deny;
        public delegate void Handler( SIsTeacherApplyDeny msg );
        public static Handler handler;
        
        public SIsTeacherApplyDeny() {
        }
        
        /// <summary>
        /// A null handler makes handle a no-op. Assigning a new handler replaces the previous one
        /// for all instances.
        /// </summary>
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145773;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.deny );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.deny = os.pop_bool();
            return os;
        }
    }
}
