/*
 * Localizes the tk2dTextMesh on the same GameObject in two steps. Awake writes the translated text
 * for keyValue unless UpdateFontOnly is set. Start then loads the font prefab and sets the spacing
 * for SaveSystem.currentLanguage. Each step ends by calling Commit on the mesh so the changes are
 * applied.
 */
using System;

using UnityEngine;

public class LocalizedTk2dTextMesh : MonoBehaviour
{
	/// <summary>
	/// Lookup key passed to Language.Get. When it is null, LocalizeTextMesh returns without
	/// touching the text.
	/// </summary>
	public string keyValue;
	
	/// <summary>
	/// When true, Awake and LocalizeTextMesh leave the text alone and only the font swap in Start
	/// runs.
	/// </summary>
	public bool UpdateFontOnly;

	/// <summary>
	/// Holds -1 until Start has run once. Start then sets it to 1, so the font swap, including the
	/// doubling of wordWrapWidth, happens once per instance.
	/// </summary>
	private int updatedFont = -1;
	
	public enum FontCollection
	{
		font_gui_EN,
		font_gui_FR
	};

	public static FontCollection fontCollection;



	public void Awake()
	{
		if(!UpdateFontOnly){
			LocalizeTextMesh(keyValue);
		}
	}
	
	public void Start()
	{
		if(updatedFont == -1){
			updatedFont = 1;
			// Each case loads that language's font prefab from Resources/Fonts and takes its
			// tk2dFontData. A language with no case here leaves the mesh unchanged.
			switch (SaveSystem.currentLanguage) {
				case LanguageCode.EN:
					// English keeps the authored wordWrapWidth and uses a LineSpacing of -3, while
					// most other languages use -12.2.
					this.gameObject.GetComponent<tk2dTextMesh>().font = ((GameObject)Resources.Load("Fonts/font_gui_EN data")).GetComponent<tk2dFontData>();
					this.gameObject.GetComponent<tk2dTextMesh>().LineSpacing = -3.0f;
					this.gameObject.GetComponent<tk2dTextMesh>().Spacing = 1.0f;
					this.gameObject.GetComponent<tk2dTextMesh>().Commit();
					break;
				case LanguageCode.ES:
					this.gameObject.GetComponent<tk2dTextMesh>().font = 
						((GameObject)Resources.Load("Fonts/" + "font_gui_ES data")).GetComponent<tk2dFontData>();
					this.gameObject.GetComponent<tk2dTextMesh>().LineSpacing = -12.2f;
					this.gameObject.GetComponent<tk2dTextMesh>().Spacing = 1.0f;
					// Doubling multiplies the current value, e.g. a width of 200 becomes 400. A
					// second pass would make it 800, which the updatedFont guard prevents.
					this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth = this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth * 2;
					this.gameObject.GetComponent<tk2dTextMesh>().Commit();
					break;
				case LanguageCode.FR:
					this.gameObject.GetComponent<tk2dTextMesh>().font = 
						((GameObject)Resources.Load("Fonts/" + "font_gui_FR data")).GetComponent<tk2dFontData>();
					this.gameObject.GetComponent<tk2dTextMesh>().LineSpacing = -12.2f;
					this.gameObject.GetComponent<tk2dTextMesh>().Spacing = 1.0f;
					this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth = this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth * 2;
					this.gameObject.GetComponent<tk2dTextMesh>().Commit();
					break;
				case LanguageCode.IT:
					this.gameObject.GetComponent<tk2dTextMesh>().font = 
						((GameObject)Resources.Load("Fonts/" + "font_gui_IT data")).GetComponent<tk2dFontData>();
					this.gameObject.GetComponent<tk2dTextMesh>().LineSpacing = -12.2f;
					this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth = this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth * 2;
					this.gameObject.GetComponent<tk2dTextMesh>().Spacing = 1.0f;
					
					
					this.gameObject.GetComponent<tk2dTextMesh>().Commit();
					break;
				case LanguageCode.JA:
					this.gameObject.GetComponent<tk2dTextMesh>().font = 
						((GameObject)Resources.Load("Fonts/" + "font_gui_JA data")).GetComponent<tk2dFontData>();
					this.gameObject.GetComponent<tk2dTextMesh>().LineSpacing = -12.2f;
					this.gameObject.GetComponent<tk2dTextMesh>().Spacing = 1.0f;
					this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth = this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth * 2;
					this.gameObject.GetComponent<tk2dTextMesh>().Commit();
					break;
				// Korean and Chinese (ZH below) use their own line spacing, -1 and -4.5, instead
				// of the -12.2 shared by the other non-English cases.
				case LanguageCode.KO:
					this.gameObject.GetComponent<tk2dTextMesh>().font = 
						((GameObject)Resources.Load("Fonts/" + "font_gui_KO data")).GetComponent<tk2dFontData>();
					this.gameObject.GetComponent<tk2dTextMesh>().LineSpacing = -1.0f;
					this.gameObject.GetComponent<tk2dTextMesh>().Spacing = 1.0f;
					this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth = this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth * 2;
					this.gameObject.GetComponent<tk2dTextMesh>().Commit();
					break;
				case LanguageCode.PT:
					this.gameObject.GetComponent<tk2dTextMesh>().font = 
						((GameObject)Resources.Load("Fonts/" + "font_gui_PT data")).GetComponent<tk2dFontData>();
					this.gameObject.GetComponent<tk2dTextMesh>().LineSpacing = -12.2f;
					this.gameObject.GetComponent<tk2dTextMesh>().Spacing = 1.0f;
					this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth = this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth * 2;
					this.gameObject.GetComponent<tk2dTextMesh>().Commit();
					break;
				case LanguageCode.RU:
					this.gameObject.GetComponent<tk2dTextMesh>().font = 
						((GameObject)Resources.Load("Fonts/" + "font_gui_RU data")).GetComponent<tk2dFontData>();
					this.gameObject.GetComponent<tk2dTextMesh>().LineSpacing = -12.2f;
					this.gameObject.GetComponent<tk2dTextMesh>().Spacing = 1.0f;
					this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth = this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth * 2;
					this.gameObject.GetComponent<tk2dTextMesh>().Commit();
					break;
				case LanguageCode.TR:
					this.gameObject.GetComponent<tk2dTextMesh>().font = 
						((GameObject)Resources.Load("Fonts/" + "font_gui_TR data")).GetComponent<tk2dFontData>();
					this.gameObject.GetComponent<tk2dTextMesh>().LineSpacing = -12.2f;
					this.gameObject.GetComponent<tk2dTextMesh>().Spacing = 1.0f;
					this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth = this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth * 2;
					this.gameObject.GetComponent<tk2dTextMesh>().Commit();
					break;
				case LanguageCode.ZH:
					this.gameObject.GetComponent<tk2dTextMesh>().font = 
						((GameObject)Resources.Load("Fonts/" + "font_gui_ZH data")).GetComponent<tk2dFontData>();
					this.gameObject.GetComponent<tk2dTextMesh>().LineSpacing = -4.5f;
					this.gameObject.GetComponent<tk2dTextMesh>().Spacing = 1.0f;
					this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth = this.gameObject.GetComponent<tk2dTextMesh>().wordWrapWidth * 2;
					this.gameObject.GetComponent<tk2dTextMesh>().Commit();
					break;

			}
		}
	}
	
	
	/// <summary>
	/// Replaces the mesh text with the translation of the given key. The parameter shadows the
	/// field, so callers may pass any key. When Language.Get returns null for the key, the existing
	/// text is kept.
	/// </summary>
	public void LocalizeTextMesh(string keyValue)
	{
		if(!UpdateFontOnly){
			// Check we have been provided a Key whose value we can lookup
			if (keyValue == null)
			{
				// An object named text_price skips the error log when no key is set, but it still
				// returns early.
				if(this.name != "text_price"){
					Debug.LogError("Please set the KeyValue that should be used for this tk2dTextMesh (" + this.name + ")");
				}
				return;
			}
			
			tk2dTextMesh textMesh = this.gameObject.GetComponent<tk2dTextMesh>();
			
			// If we are returned a key from the dictionary then update.
			if(Language.Get(keyValue) != null)
			{
				// English text is lowercased before display, e.g. "Play" becomes "play", while
				// other languages are shown as stored. This check reads Language.CurrentLanguage
				// rather than the SaveSystem.currentLanguage used for fonts.
				if(Language.CurrentLanguage() == LanguageCode.EN){
					textMesh.text = Language.Get(keyValue).ToLower();
				}else{
					textMesh.text = Language.Get(keyValue);
				}
				// Applies the new text to the mesh.
				textMesh.Commit();
			}
		}
	}
	
	
	
}
