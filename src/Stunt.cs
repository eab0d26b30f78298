/*
 * Base of every scored stunt; `score` is what the per-type totals add up.
 */
using ProtoBuf;
using TordeRel;
using ProtoBuf.Meta;

public class Stunt
{
			public Stunt ()
			{
			}
			public int score;

}
