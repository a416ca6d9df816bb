/*
 * Describes an applicant: role id, phone number, name, province id, school name, gender flag and
 * an uploadimg flag, encoded in that order through Octets.
 */
using Share;
namespace cyvalix.online.msg {
    public class ApplierInfo : Marshal {
        public long roleId;
        public System.String phoneNumber = System.String.Empty;
        public System.String name = System.String.Empty;
        public int provinceId;
        public System.String schoolName = System.String.Empty;
        public bool male;
        public bool uploadimg;
        public ApplierInfo() {
        }
        
        public Octets marshal( Octets os ) {
            os.push( this.roleId );
            os.push( this.phoneNumber );
            os.push( this.name );
            os.push( this.provinceId );
            os.push( this.schoolName );
            os.push( this.male );
            os.push( this.uploadimg );
            return os;
        }
        
        /// <summary>
        /// Each pop mirrors the type pushed at the same position: long, string, string, int,
        /// string, bool, bool. The two trailing bools must not be reordered, because nothing on the
        /// wire tells them apart.
        /// </summary>
        public Octets unmarshal( Octets os ) {
            this.roleId = os.pop_long();
            this.phoneNumber = os.pop_string();
            this.name = os.pop_string();
            this.provinceId = os.pop_int();
            this.schoolName = os.pop_string();
            this.male = os.pop_bool();
            this.uploadimg = os.pop_bool();
            return os;
        }
    }
}
