/*
 * Sends a set of Class records and no other fields: a count, then each Class in the set's
 * enumeration order, which is unspecified.
 */
using System.Collections.Generic;
using Share;
namespace cyvalix.cls.msg {
    public class SGetRecomandClass : Net.Message {
        /// <summary>
        /// The set starts empty, so an unmarshalled fresh instance holds only what was read.
        /// </summary>
        public System.Collections.Generic.HashSet<Class> classSet = new System.Collections.Generic.HashSet<Class>();
        public delegate void Handler( SGetRecomandClass msg );
        public static Handler handler;
        
        public SGetRecomandClass() {
        }
        
        public override void handle() {
            if( handler != null ) {
                handler( this );
            }
        }
        
        public override int getType() {
            return 3145771;
        }
        
        public override Octets marshal( Octets os ) {
            {
                os.push( this.classSet.Count );
                System.Collections.Generic.HashSet<Class>.Enumerator iter = this.classSet.GetEnumerator();
                while( iter.MoveNext() ) {
                    os.push( iter.Current );
                }
            }
            return os;
        }
        
        public override Octets unmarshal( Octets os ) {
            {
                int size = os.pop_int();
                // For a size of 2, the loop builds two new Class objects, fills each from the
                // buffer and adds them to classSet; a size of 0 reads nothing more.
                for( ; size > 0; --size ) {
                    Class tmp = new Class();
                    os.pop( tmp );
                    classSet.Add( tmp );
                }
            }
            return os;
        }
    }
}
