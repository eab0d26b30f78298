/// <summary>
/// Member-less concrete form of GridItemPrefabProvider for Level items.
/// </summary>
public class LevelGridItemPrefabProvider : GridItemPrefabProvider<Level>
{
}
