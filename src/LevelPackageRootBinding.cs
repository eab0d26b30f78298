/*
 * Root binding type for LevelPackage; LevelPackageBrowser sets one for each package entry.
 */
using TordeRel;

public class LevelPackageRootBinding : RootBinding<LevelPackage> {

}
