/*
 * Fills a list with one entry per package in the Levels service, once its services are obtained,
 * and focuses the selected package's entry whenever the browser is enabled. Each entry's
 * LevelPackageRootBinding is set to its package, and its GameObject is renamed to the package
 * configuration id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;

public class LevelPackageBrowser : InitializationBehaviour {
	private Levels levels;
	private SelectionFocus selectionFocus;

	public Transform contentParent;
	public GameObject levelPackageEntryPrefab;

	protected override IEnumerable AwakeEx() {
		// Waits for base initialization and both services before building, since
		// InstantiateEntries reads levels.
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService( out levels), GetService( out selectionFocus));

		InstantiateEntries();
	}

	protected override void OnEnableEx() {
		base.OnEnableEx();
		// Focus uses the package index directly. With nothing selected it defaults to entry 1.
		if (levels.selectedLevelPackage != null) {
			selectionFocus.FocusOnEntry(levels.selectedLevelPackage.index);
		} else {
			selectionFocus.FocusOnEntry(1);
		}
	}

	public void InstantiateEntries() {
		List<Transform> children = new List<Transform>();

		// Children are copied first because DestroyImmediate removes each one from contentParent
		// during the loop.
		foreach (Transform transform in contentParent) {
			children.Add(transform);
		}

		foreach (Transform transform in children) {
			DestroyImmediate(transform.gameObject);
		}

		foreach (LevelPackage levelPackage in levels.levelPackages) {
			using (Initializer.Lock()) {
				GameObject instance = GameObjectHelper.Instantiate(levelPackageEntryPrefab, contentParent, null, null, null, null, InstiantiateActive.AlwaysActivate);
				LevelPackageRootBinding rootBinding = instance.GetComponent< LevelPackageRootBinding>();
				rootBinding.Set(levelPackage);
				instance.name = levelPackage.configuration.id;
			}
		}
	}
}
