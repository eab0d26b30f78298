/*
 * Empty air-stunt base type; its subtypes group flips and air time for scoring.
 */
using ProtoBuf;
using TordeRel;
using ProtoBuf.Meta;

public class AirStunt : Stunt
{
			public AirStunt ()
			{
			}
						
}
