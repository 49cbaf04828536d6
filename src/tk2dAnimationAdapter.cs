/*
 * Keeps a tk2d sprite or text mesh on this object tinted with color, and direct child sprites
 * tinted with colorChildren, in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour
{
    private tk2dBaseSprite sprite;
    private tk2dTextMesh text;
    public Color color = Color.white;
    public Color colorChildren = Color.white;

    void Start()
    {
        if (GetComponent<tk2dBaseSprite>() != null)
        {
            sprite = GetComponent<tk2dBaseSprite>();
        }
        if(GetComponent<tk2dTextMesh>() != null)
        {
            text = GetComponent<tk2dTextMesh>();
        }
        if (sprite != null)
        {
            sprite.color = color;
        }
        if (text != null)
        {
            text.color = color;
            text.Commit();
        }
    }

    void LateUpdate()
    {
        // Color is written only when it differs. Text needs Commit after each change so its mesh
        // shows the new color.
        if (sprite != null && sprite.color != color)
        {
            sprite.color = color;
        }
        if (text != null && text.color != color)
        {
            text.color = color;
            text.Commit();
        }
        // Only direct children are visited, and their color is set every frame, overriding any
        // other tint.
        foreach (Transform t in transform)
        {
            tk2dBaseSprite go = t.gameObject.GetComponent<tk2dBaseSprite>();
            if (go != null)
            {
                go.color = colorChildren;
            }
        }
    }
}
