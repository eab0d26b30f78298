/*
 * Builds a list of level entries for the package selected in the Levels service and moves the
 * selection focus to the selected level. OnServiceChanged rebuilds only when the selected package
 * differs from the one last built, which currentLevelPackage remembers. Enabling the browser only
 * refocuses and does not rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

public class LevelBrowser : InitializationBehaviour {
	private Levels levels;
	private LevelPackage currentLevelPackage;
	private SelectionFocus selectionFocus;

	public Transform contentParent;
	public GameObject levelEntryPrefab;
	public GameObject startPaddingEntryPrefab;

	protected override IEnumerable AwakeEx() {
		return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out levels), GetService( out selectionFocus));
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		if (HasChanged(levels)) {
			// Selecting a different level inside the same package skips both the rebuild and the
			// refocus here.
			if (this.levels.selectedLevelPackage != this.currentLevelPackage) {
				InstantiateEntries();
				if (this.levels.selectedLevel != null) {
					this.selectionFocus.FocusOnEntry(this.levels.selectedLevel.index);
				} else {
					// Without a selected level, focus defaults to entry 1.
					this.selectionFocus.FocusOnEntry(1);
				}
			}
		}
	}

	protected override void OnEnableEx() {
		base.OnEnableEx();
		if (levels.selectedLevel != null) {
			this.selectionFocus.FocusOnEntry(this.levels.selectedLevel.index);
		} else {
			this.selectionFocus.FocusOnEntry(1);
		}
	}

	public void InstantiateEntries() {
		// Records the package first so the next OnServiceChanged compares against the package that
		// was just built.
		this.currentLevelPackage = this.levels.selectedLevelPackage;
		List<Transform> children = new List<Transform>();

		// Children are copied into a list before destroying, because DestroyImmediate detaches
		// each one from contentParent while that transform would still be enumerated.
		foreach (Transform transform in contentParent) {
			children.Add(transform);
		}

		foreach (Transform transform in children) {
			DestroyImmediate(transform.gameObject);
		}

		// Padding entries go before and after the level entries, so a package with n levels leaves
		// n + 2 children under contentParent.
		GameObjectHelper.Instantiate(startPaddingEntryPrefab, contentParent, null, null, null, null, InstiantiateActive.AlwaysActivate);

		foreach (Level level in currentLevelPackage.levels) {
			// Each entry is instantiated and its LevelRootBinding is set to the level inside the
			// Initializer.Lock scope.
			using (Initializer.Lock()) {
				GameObject instance = GameObjectHelper.Instantiate(levelEntryPrefab, contentParent, null, null, null, level.configuration.id, InstiantiateActive.AlwaysActivate);
				LevelRootBinding rootBinding = instance.GetComponent< LevelRootBinding>();
				rootBinding.Set(level);
			}
		}
		GameObjectHelper.Instantiate(startPaddingEntryPrefab, contentParent, null, null, null, null, InstiantiateActive.AlwaysActivate);
	}
}
