// Stand-in for 2D Toolkit's tk2dTextMesh and tk2dFontData. No mesh is built: the text mesh keeps its
// settings, and Commit() copies text into committedText, the text that tk2d would now show.
using UnityEngine;

public class tk2dFontData : MonoBehaviour
{
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public tk2dFontData font;
	public float LineSpacing;
	public float Spacing;
	public int wordWrapWidth;
	// What the last Commit() showed.
	public string committedText = "";

	public void Commit ()
	{
		committedText = text;
	}
}
