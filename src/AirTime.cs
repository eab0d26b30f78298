/*
 * Air stunt whose `time` field records how long the vehicle was airborne.
 */
using ProtoBuf;
using TordeRel;
using ProtoBuf.Meta;

public class AirTime : AirStunt
{
			public AirTime ()
			{
			}
			public int time;

}
