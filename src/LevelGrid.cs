/*
 * Grid whose items are levels; all of its behaviour comes from the generic Grid.
 */
using TordeRel;

public class LevelGrid : Grid<Level>
{
}
