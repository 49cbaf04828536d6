// Stand-in for 2D Toolkit's sprite classes (tk2dBaseSprite, tk2dSprite, tk2dClippedSprite,
// tk2dSpriteDefinition, tk2dSpriteCollectionData). Nothing is drawn: the sprites keep what they are told
// (color, scale, clip rect, current sprite name) so that the scripts can read it back.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name = "";
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = new Vector3 (1f, 1f, 1f);
	tk2dSpriteDefinition currentSprite = new tk2dSpriteDefinition ();

	public tk2dSpriteDefinition CurrentSprite {
		get { return currentSprite; }
	}

	public bool SetSprite (string name)
	{
		// A new definition each time, so copies made by Instantiate never share one.
		currentSprite = new tk2dSpriteDefinition ();
		currentSprite.name = name;
		return true;
	}

	public bool SetSprite (tk2dSpriteCollectionData collection, string name)
	{
		return SetSprite (name);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect (0f, 0f, 1f, 1f);
}
