// Stand-in for 2D Toolkit's sprite classes (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dClippedSprite,
// tk2dSpriteDefinition, tk2dSpriteCollectionData). Nothing is drawn: the sprites keep what they are told
// (color, scale, clip rect, current sprite name and collection) so that the scripts can read it back.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name = "";
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int GetSpriteIdByName (string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++) {
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) {
				return i;
			}
		}
		return -1;
	}
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = new Vector3 (1f, 1f, 1f);
	public tk2dSpriteCollectionData Collection;
	public int spriteId = -1;
	tk2dSpriteDefinition currentSprite = new tk2dSpriteDefinition ();

	public tk2dSpriteDefinition CurrentSprite {
		get { return currentSprite; }
	}

	public bool SetSprite (string name)
	{
		// A new definition each time, so copies made by Instantiate never share one.
		currentSprite = new tk2dSpriteDefinition ();
		currentSprite.name = name;
		spriteId = Collection != null ? Collection.GetSpriteIdByName (name) : -1;
		return true;
	}

	public bool SetSprite (tk2dSpriteCollectionData collection, string name)
	{
		Collection = collection;
		return SetSprite (name);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect (0f, 0f, 1f, 1f);
}
