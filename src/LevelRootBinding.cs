/*
 * Root binding type for Level; LevelBrowser sets one on each level entry.
 */
using TordeRel;

public class LevelRootBinding : RootBinding<Level> {

}
