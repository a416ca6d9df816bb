/*
 * A one-field reply holding only an export success flag, written and read as a single bool and
 * handed to the static handler if one is set.
 */
using Share;
namespace cyvalix.cls.msg {
    public class SExportData : Net.Message {
        public bool success;
        public delegate void Handler( SExportData msg );
        public static Handler handler;
        
        public SExportData() {
        }
        
        /// <summary>
        /// With no handler assigned, the decoded flag is discarded.
        /// </summary>
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145768;
        }
        
        public override Octets marshal( Octets os ) {
            os.push( this.success );
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            this.success = os.pop_bool();
            return os;
        }
    }
}
