/*
 * Shows a thumbnail for the selected level. It instantiates, under this object, the prefab in the
 * LevelThumbnails asset whose name equals the level's configuration id. A refresh happens when
 * Levels changes, or when the layer visibility changes while its children are visible. Each
 * refresh first destroys the previous instance, so there is at most one thumbnail at a time.
 */
using System.Linq;
using TordeRel;
using UnityEngine;

public class LevelThumbnailInstantiator : InitializationBehaviour {
    [SerializeField] private LevelThumbnails levelThumbnails;

    private Levels levels;
    private LayerVisibility layerVisibility;

    private GameObject instance;

	protected override System.Collections.IEnumerable AwakeEx() {
		return WaitAll(
            base.AwakeEx(),
            GetService(out levels),
            GetService(out layerVisibility)
		);
	}

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        if (HasChanged(levels)) {
            RefreshEntries();
        }
        if (
            HasChanged(layerVisibility)
            && layerVisibility.AreChildrenVisible
        ) {
            RefreshEntries();
        }
    }

    public void RefreshEntries() {
        if (instance != null) {
            DestroyImmediate(instance);
        }
        var selectedLevelId = levels.selectedLevel.configuration.id;
        var prefab = levelThumbnails.prefabs.FirstOrDefault(
            p => p.name == selectedLevelId
        );
        // When no prefab name matches, the level is left with no thumbnail, because the old
        // instance was already destroyed above.
        if (prefab == null) {
            Debug.LogWarning(
                "No level thumbnail for level with id " + selectedLevelId.Quoted()
                + " found!"
            );
            return;
        }
        instance = prefab.Instantiate(transform);
    }
}
