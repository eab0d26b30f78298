/*
 * Frontflip; counted as a Flip wherever the scorer matches stunts by type.
 */
using ProtoBuf;
using TordeRel;
using ProtoBuf.Meta;

public class Frontflip : Flip
{
			public Frontflip ()
			{
			}
						
}
