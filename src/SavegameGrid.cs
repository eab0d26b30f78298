/*
 * Grid whose items are savegames; all of its behaviour comes from the generic Grid.
 */
using TordeRel;

public class SavegameGrid : Grid<ISavegame>
{
}
