/*
 * Runs the reward-box screen: tk2d button events are hooked up on enable, the box is tapped to
 * pick a random win animation, and a next button plays the outro. Clicking the large box clears
 * Idle and sets one of four Win bools on popsAnimator, which then drives the reward animation.
 * UpdatePopsBoxCount and WillDisplay read SaveSystem totals to fill the counters and choose which
 * exit buttons show. ResetBox returns every reward object, animator flag and the confetti to the
 * pre-press state, and FinishedOutro, when called, activates the next-screen button and hides this
 * screen.
 */
using UnityEngine;

public class PopsBoxScreen : MonoBehaviour {

	public Animator popsAnimator;
	public GameObject lollipop;
	public GameObject smallCoin;
	public GameObject medCoin;
	public GameObject largeCoin;
	public GameObject hugeCoin;
	public GameObject golfCart;
	public GameObject doubleJump;
	public GameObject keyboard;
	public GameObject costume;
	public GameObject costumeHead;

	public GameObject nextButton;
	public GameObject header;
	public GameObject tapToOpenText;
	public GameObject nextPopsBoxButton;
	public GameObject nextPopsBoxButtonText;
	public GameObject popsboxLargeButton;
	public GameObject popsboxButton;
	public GameObject popsboxCount;
	public GameObject coinsCount;
	public GameObject lollipopText;
	public GameObject costumeText;
	public GameObject coinRewardText;
	public GameObject golfCart1x;
	public GameObject doubleJump1x;
	public GameObject keyboard1x;
	public GameObject golfCart3x;
	public GameObject doubleJump3x;
	public GameObject keyboard3x;
	public GameObject confettiObject;
	public GameObject popsBoxStar;
	
	/// <summary>
	/// Set when the large box is pressed and cleared on its release, so the press animation starts
	/// once per press rather than on every down event.
	/// </summary>
	bool pressedDown;

	/// <summary>
	/// Each handler added here is removed in OnDisable with the same method group, so toggling the
	/// object does not stack duplicate subscriptions. Clicked serves both buttons and tells them
	/// apart by the item it receives.
	/// </summary>
	void OnEnable()
	{

		tk2dUIItem popsboxLargebutton =	popsboxLargeButton.GetComponent<tk2dUIItem>();
		popsboxLargebutton.OnDownUIItem +=	ButtonDown;
		popsboxLargebutton.OnClickUIItem +=	Clicked;
		popsboxLargebutton.OnReleaseUIItem +=	OnRelease;

		tk2dUIItem buttonClicked =	nextButton.GetComponent<tk2dUIItem>();
		buttonClicked.OnClickUIItem +=	Clicked;
		UpdatePopsBoxCount();
	}

	void OnDisable()
	{
		tk2dUIItem popsboxLargebutton =	popsboxLargeButton.GetComponent<tk2dUIItem>();
		popsboxLargebutton.OnDownUIItem -=	ButtonDown;
		popsboxLargebutton.OnClickUIItem -=	Clicked;
		popsboxLargebutton.OnReleaseUIItem -=	OnRelease;

		tk2dUIItem buttonClicked =	nextButton.GetComponent<tk2dUIItem>();
		buttonClicked.OnClickUIItem -=	Clicked;
	}

	void ButtonDown( tk2dUIItem clickedUIItem )
	{
		
		// A second down event before OnRelease is ignored, and presses on any other item never set
		// the flag.
		if(!pressedDown){
				if( clickedUIItem == popsboxLargeButton.GetComponent<tk2dUIItem>() )
				{
					pressedDown = true;
					animation.Play("PopsBox_Idle_BeforePress");
				}
			}
	}
	public void ResetBox()
	{
		// Re-enabling the collider undoes Clicked, which disables it so the box cannot be opened
		// twice.
		popsboxLargeButton.SetActive(true);
		popsboxLargeButton.GetComponent<BoxCollider>().enabled = true;
		popsboxLargeButton.renderer.enabled = true;
		header.renderer.enabled = true;
		tapToOpenText.renderer.enabled = true;
		animation.Play("PopsBox_Idle_BeforePress");
		animation.Rewind();
		UpdatePopsBoxCount();
		nextPopsBoxButton.SetActive(false);
		nextButton.SetActive(false);
		popsboxButton.SetActive(false);
		lollipop.SetActive(false);
		smallCoin.SetActive(false);	
		medCoin.SetActive(false);	
		largeCoin.SetActive(false);	
		hugeCoin.SetActive(false);
		golfCart.SetActive(false);	
		doubleJump.SetActive(false);	
		keyboard.SetActive(false);
		costume.SetActive(false);
		lollipopText.SetActive(false);
		costumeText.SetActive(false);
		coinRewardText.SetActive(false);
		golfCart1x.SetActive(false);
		doubleJump1x.SetActive(false);
		keyboard1x.SetActive(false);
		golfCart3x.SetActive(false);	
		doubleJump3x.SetActive(false);	
		keyboard3x.SetActive(false);
		popsAnimator.SetBool("Idle", true);
		popsAnimator.SetBool("Win1", false);
		popsAnimator.SetBool("Win2", false);
		popsAnimator.SetBool("Win3", false);
		popsAnimator.SetBool("Win4", false);	
		// Returns the tap text to y = -100 while keeping its x and z.
		tapToOpenText.transform.localPosition =	new Vector3(tapToOpenText.transform.localPosition.x,-100,tapToOpenText.transform.localPosition.z);
		popsBoxStar.transform.localScale = new Vector3(1,1,1);
		popsBoxStar.GetComponent<MeshRenderer>().enabled = true;
		confettiObject.SetActive(false);
		// The confetti parent stays inactive, but its children are reactivated with particle time
		// set to 0, so the next OpenPopsBox plays from the start.
		foreach (Transform child in confettiObject.transform){
				child.gameObject.SetActive(true);
			if(child.gameObject.GetComponent<ParticleSystem>() != null){
					child.gameObject.GetComponent<ParticleSystem>().time = 0;
				}			
		}
	}
	public void OpenPopsBox()
	{
			confettiObject.SetActive(true);
			
			foreach (Transform child in confettiObject.transform){
					child.gameObject.SetActive(true);
					if(child.gameObject.GetComponent<ParticleSystem>() != null){
						child.gameObject.GetComponent<ParticleSystem>().time = 0;
					}
					
			}
	}
	public void UpdatePopsBoxCount()
	{
		popsboxCount.GetComponent<tk2dTextMesh>().text =SaveSystem.TotalPopsBox().ToString();
		popsboxCount.GetComponent<tk2dTextMesh>().Commit();
		coinsCount.GetComponent<tk2dTextMesh>().text = SaveSystem.TotalLooseChange().ToString();
		coinsCount.GetComponent<tk2dTextMesh>().Commit();
	}
	public void WillDisplay()
	{
		UpdatePopsBoxCount();
		// With boxes left, only the next-box button is offered; with none, the plain next button
		// and the box button show instead.
		if(SaveSystem.TotalPopsBox()>0){
			// For example, a total of 3 shows "3 x".
			nextPopsBoxButtonText.GetComponent<tk2dTextMesh>().text = SaveSystem.TotalPopsBox().ToString()+" x";
			nextPopsBoxButtonText.GetComponent<tk2dTextMesh>().Commit();
			nextPopsBoxButton.SetActive(true);
			nextButton.SetActive(false);
			popsboxButton.SetActive(false);
		}else{
			nextButton.SetActive(true);
			nextPopsBoxButton.SetActive(false);
			popsboxButton.SetActive(true);
		}

	}
	void Clicked( tk2dUIItem clickedUIItem )
	{
		if( clickedUIItem == popsboxLargeButton.GetComponent<tk2dUIItem>() )
		{
			popsAnimator.SetBool("Idle",false);
			popsboxLargeButton.GetComponent<BoxCollider>().enabled = false;
			// The integer overload of Random.Range excludes its upper bound, so this yields 0 to
			// 3, and each value sets exactly one Win bool; for example, 2 sets Win3.
			int winAnimation = UnityEngine.Random.Range(0,4);
				if(winAnimation == 0){
					popsAnimator.SetBool("Win1", true);
				}
				if(winAnimation == 1){
					popsAnimator.SetBool("Win2", true);
				}
				if(winAnimation == 2){
					popsAnimator.SetBool("Win3", true);
				}
				if(winAnimation == 3){
					popsAnimator.SetBool("Win4", true);
				}
		}		
		if(clickedUIItem == nextButton.GetComponent<tk2dUIItem>())
		{
			// The exit sound is loaded from Resources on each click rather than held as a field.
			AudioClip clip =(AudioClip)Resources.Load("Audio/sfx_popsbox_exitscene");
			Game.game.PlayOneShotClip(clip);
			animation.Play("PopsBox_Outro");
			popsAnimator.SetBool("Outro",true);
			
		}
	}
	void OnRelease(tk2dUIItem clickedUIItem)
	{
		if(pressedDown){
			if( clickedUIItem == popsboxLargeButton.GetComponent<tk2dUIItem>() )
			{
				// Only a release of the large box after a counted press clears the flag, which
				// lets ButtonDown respond again.
				pressedDown = false;
			}
		}
	}
	public void FinishedOutro()
	{
		Game.game.ActivateButton(ShopButton.Type.NextScreen);
		// Deactivating the object triggers OnDisable, which unhooks the button handlers.
		this.transform.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
