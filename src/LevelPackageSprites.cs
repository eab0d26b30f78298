/*
 * Holds the sprite list that LevelPackageSprite indexes by package index minus one.
 */
using UnityEngine;

public class LevelPackageSprites : MonoBehaviour
{
	public Sprite[] sprites;
}
