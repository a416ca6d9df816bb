/*
 * Contract for types that write themselves to and read from Octets.
 */
namespace Share
{
	public interface Marshal
	{
		Octets marshal(Octets os);
		Octets unmarshal(Octets os);
	}
}
