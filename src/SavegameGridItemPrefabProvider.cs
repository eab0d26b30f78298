/*
 * Prefab provider for savegame grid items, with no behaviour beyond the generic provider.
 */
using TordeRel;

public class SavegameGridItemPrefabProvider : GridItemPrefabProvider<ISavegame>
{
}
