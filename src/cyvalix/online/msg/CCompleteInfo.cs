/*
 * A request filling in profile details: an int userType, a name, a gender flag, a province id, a
 * school name and a grade, encoded in that order and dispatched to the static handler.
 */
using Share;
namespace cyvalix.online.msg {
    public class CCompleteInfo : Net.Message {
        public int userType;
        public System.String name = System.String.Empty;
        public bool male;
        public int provinceId;
        public System.String schoolName = System.String.Empty;
        public int grade;
        public delegate void Handler( CCompleteInfo msg );
        public static Handler handler;
        
        public CCompleteInfo() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 2097158;
        }
        
        /// <summary>
        /// Shares most of Student's fields but starts with userType and has no role id or join
        /// flag, so the two layouts cannot be swapped for each other.
        /// </summary>
        public override Octets marshal( Octets os ) {
            os.push( this.userType );
            os.push( this.name );
            os.push( this.male );
            os.push( this.provinceId );
            os.push( this.schoolName );
            os.push( this.grade );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.userType = os.pop_int();
            this.name = os.pop_string();
            this.male = os.pop_bool();
            this.provinceId = os.pop_int();
            this.schoolName = os.pop_string();
            this.grade = os.pop_int();
            return os;
        }
    }
}
