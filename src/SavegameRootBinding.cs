/*
 * Root binding for ISavegame values, with all of its behaviour from the generic RootBinding.
 */
using TordeRel;

public class SavegameRootBinding : RootBinding<ISavegame>
{
}
