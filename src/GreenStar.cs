/*
 * Stunt added straight to the scored list when a green star is collected.
 */
using ProtoBuf;
using TordeRel;
using ProtoBuf.Meta;

public class GreenStar : Stunt
{
			public GreenStar ()
			{
			}
						
}
