/*
 * Sets an Image's sprite from the LevelPackageSprites list according to the bound level package,
 * whenever a service changes and a package is bound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TordeRel;

public class LevelPackageSprite : InitializationBehaviour
{
	private Image image;

	private IBinding<LevelPackage> levelPackageBinding;

	private LevelPackageSprites levelPackageSprites;

	protected override IEnumerable AwakeEx()
	{
		image = GetComponent<Image>();

		return WaitAll(
			base.AwakeEx(),
			GetService<IBinding<LevelPackage>>(out levelPackageBinding),
			GetService<LevelPackageSprites>(out levelPackageSprites)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		if(levelPackageBinding.IsBound)
		{
			// Package indices are treated as 1-based here: index 1 uses sprites[0].
			image.sprite = levelPackageSprites.sprites[levelPackageBinding.Data.index - 1];
		}
	}
}
