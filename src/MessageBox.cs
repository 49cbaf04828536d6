/*
 * Fills the preview slots of a message box. It tracks one spawned copy of a player model beside
 * its placeholder in tempPlayerModel, which both UpdateModelPlaceHolder and
 * RemoveTempPlayerModelPlaceHolder use. It can also show one of three power-up icons with an
 * amount label.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour {

	public GameObject itemPlaceHolder;
	public GameObject itemPlaceHolderHead;
	public GameObject playerModelPlaceHolder;
	private GameObject tempPlayerModel = null;
	public GameObject title;
	public GameObject text;
	public GameObject cost;
	public GameObject coinSprite;
	public GameObject ButtonConfirmCenter;
	public GameObject ButtonConfirmRight;
	public GameObject ButtonCancel;
	public GameObject ButtonGetMoreCoins;
	public GameObject ButtonUnlockAllChars;
	public GameObject ButtonUnlockAllCostumes;


	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Destroys the previous copy first, then clones playerModel under the placeholder's parent at
	/// the placeholder's local position. A null model only clears the slot.
	/// </summary>
	public void UpdateModelPlaceHolder(GameObject playerModel){
		if(tempPlayerModel != null){
			Destroy(tempPlayerModel);
		}
		if(playerModel != null){
			tempPlayerModel = Instantiate(playerModel) as GameObject;
			tempPlayerModel.transform.parent = playerModelPlaceHolder.transform.parent;
			tempPlayerModel.transform.localPosition = playerModelPlaceHolder.transform.localPosition;
		}
	}
	
	public GameObject powerUpPlaceHolder;
	public GameObject powerUpPlaceHolderKeyboard;
	public GameObject powerUpPlaceHolderGolfCart;
	public GameObject powerUpPlaceHolderDoubleJump;
	public tk2dTextMesh powerupPlaceHolderAmountText;
	
	
	/// <summary>
	/// Sets the label to the amount, e.g. 3 gives "x3". Matches powerUpType by substring, and if
	/// several names match, the last check wins (DoubleJump over GolfCart over Keyboard). An
	/// unmatched type leaves the icons as they were.
	/// </summary>
	public void UpdatePowerUpPlaceHolder(string powerUpType, int amount){
		
		if(powerupPlaceHolderAmountText != null){
			powerupPlaceHolderAmountText.text = "x"+amount;
			powerupPlaceHolderAmountText.Commit();
		}
		
		if(powerUpType.Contains("Keyboard")){
			powerUpPlaceHolderKeyboard.SetActive(true);
			powerUpPlaceHolderGolfCart.SetActive(false);
			powerUpPlaceHolderDoubleJump.SetActive(false);
		}
		
		if(powerUpType.Contains("GolfCart")){
			powerUpPlaceHolderKeyboard.SetActive(false);
			powerUpPlaceHolderGolfCart.SetActive(true);
			powerUpPlaceHolderDoubleJump.SetActive(false);
		}
		
		if(powerUpType.Contains("DoubleJump")){
			powerUpPlaceHolderKeyboard.SetActive(false);
			powerUpPlaceHolderGolfCart.SetActive(false);
			powerUpPlaceHolderDoubleJump.SetActive(true);
		}
		
	}
	
	
	
	
	
	/// <summary>
	/// Removes the spawned copy, if any, and leaves the placeholder itself untouched.
	/// </summary>
	public void RemoveTempPlayerModelPlaceHolder(){
		if(tempPlayerModel != null){
			Destroy(tempPlayerModel);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
