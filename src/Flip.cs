/*
 * Shared base for flips; type filters on Flip also include Frontflip and Backflip.
 */
using ProtoBuf;
using TordeRel;
using ProtoBuf.Meta;

public class Flip : AirStunt
{
			public Flip ()
			{
			}
						
}
