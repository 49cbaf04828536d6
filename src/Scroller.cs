/*
 * Snaps a tk2d scrollable area to pages pageWidth apart, with page n sitting at content x = -(n *
 * pageWidth). Each LateUpdate does one of two things. It advances a requested scroll, or, once the
 * user lets go and the swipe slows, it starts a scroll back to the nearest page. The page is
 * recomputed from positions every frame, and a change plays a sound and raises OnPageChange.
 * ScrollToPage and its next and previous variants queue an animated scroll, and
 * ScrollToPageInstant makes a jump.
 */
using System;
using UnityEngine;

public class Scroller : MonoBehaviour 
{
	tk2dUIScrollableArea	scroller;
	public float			pageWidth 		= 165f;
	public int				maxPages 		= 4;
	/// <summary>
	/// Starts at -1 so the first LateUpdate sees a change to page 0 and fires the sound and
	/// OnPageChange once.
	/// </summary>
	public int				previousPage 	= -1;
	
	bool					startedAction;
	float					targetX;
	float					startedX;
	float					deltaLerp;
	float					deltaLerpScrollTo;
	public GameObject		chapterLabel;
	
	/// <summary>
	/// True while a requested scroll is animating; ScrollToPage, ScrollToNextPage and
	/// ScrollToPreviousPage ignore new requests while it is set.
	/// </summary>
	bool 					scrollToPercentEvent;
	
	bool					scrollInstant;
	
	[HideInInspector]
	public int				scrollToPage;
	
	public float			scaleDistance	= 100f;
	public float			minScale 		= 0.6f;
	
	// do scaling on objects based on selected object
	public bool				scaleFromSelection;
	
	public float			minVelocityForSnap = 5f;
	public float			currentVelocity;
	public float			ToPercentTimeFactor 			= 5f;
	public float			ToCurrentPageSlowDown 			= 8f;

	public float			minSwipeVelocity = 10f;

	public bool				playingScrollerIntro;	
	
	// The objet should start completely scaled down (possibly in preperation for it's animation in
	public bool 			startScaleAtZero;
	
	
	public event Action<int> OnPageChange;

	
	// Use this for initialization
	void Start()
	{
		
		scroller = GetComponent< tk2dUIScrollableArea >();
	}

	/// <summary>
	/// Fetches the area here too, since Awake runs before Start and the zero-scale pass below
	/// already needs it.
	/// </summary>
	void Awake()
	{
		if ( scroller == null )
		{
			scroller = GetComponent< tk2dUIScrollableArea >();
		}
		
		if ( startScaleAtZero == true )
		{
			foreach( Transform child in scroller.contentContainer.transform )
			{
				if( child.gameObject.GetComponent<ChapterButton>() != null || child.gameObject.GetComponent<ShopButton>()!=null || child.gameObject.GetComponent<UpgradeCostume>()!=null)
				{
					child.localScale = new Vector3( 0f, 0f, child.localScale.z );	
				}
			}

		}
	}

	// Update is called once per frame
	void Update() 
	{
		
	}
	
	public int CurrentPage()
	{
		// Shifts the content's world x offset by half a page, divides by pageWidth and truncates.
		// With a width of 165, an offset of -300 gives |(-300 - 82.5) / 165| = 2.32, page 2, and
		// -50 gives 0.80, page 0, so the nearest page wins.
		int finalSelection = (int)Mathf.Max( 0f, Mathf.Min( maxPages - 1, Mathf.Abs( -( ( ( scroller.contentContainer.transform.position.x - transform.position.x ) - ( pageWidth / 2f ) ) / pageWidth ) ) ) );
		return finalSelection;
	}
	
	void ScrollToPageUpdate()
	{
		if( scrollToPercentEvent == true)
		{
			if( startedAction == false)
			{
				startedAction = true;
				startedX = scroller.contentContainer.transform.localPosition.x;
				targetX = -(scrollToPage * pageWidth);
			}
			
			// Lerp uses the progress before it is advanced, so the first frame stays at startedX;
			// with ToPercentTimeFactor 5, progress reaches 1 after 0.2 seconds.
			float c = Mathf.Lerp( startedX, targetX, deltaLerpScrollTo );
			deltaLerpScrollTo += Time.deltaTime * ToPercentTimeFactor;
			scroller.contentContainer.transform.localPosition = new Vector3( c, scroller.contentContainer.transform.localPosition.y, scroller.contentContainer.transform.localPosition.z ); 
			
			if( deltaLerpScrollTo >= 1f )
			{
				// re-set up
				deltaLerpScrollTo = 0f;
				
				scrollToPercentEvent = false;
				
				// Sets the exact target because the last Lerp step ran at progress below 1.
				// Zeroing the swipe keeps leftover momentum from carrying the content off the
				// page.
				scroller.contentContainer.transform.localPosition = new Vector3( targetX, scroller.contentContainer.transform.localPosition.y, scroller.contentContainer.transform.localPosition.z ); 
				scroller.swipeCurrVelocity = 0f;
			}
		}
		
	}
	
	void LateUpdate()
	{	
		float percentageOfMove = Mathf.Abs(scroller.swipeCurrVelocity);
		currentVelocity = percentageOfMove;
		
		if( scrollToPercentEvent == true)
		{	
			// override mouse
			ScrollToPageUpdate();
		}
		else
		{
			int currentPage = CurrentPage();
			float targetDesired = -(CurrentPage() * pageWidth );
						
			// Snaps only when the background is not held, no instant jump was just made and speed
			// is under minVelocityForSnap; a fast swipe is left to the scroll area until it slows.
			if( scroller.isBackgroundButtonDown == false && scrollInstant == false && percentageOfMove < minVelocityForSnap )
			{
				if ( percentageOfMove != 0 || scroller.contentContainer.transform.localPosition.x != targetDesired )
				{
					scroller.swipeCurrVelocity = 0;				
					// A gap of 4 units or less is left as it is, so tiny offsets do not start a
					// new scroll every frame.
					if ( scroller.contentContainer.transform.localPosition.x > targetDesired + 4 || scroller.contentContainer.transform.localPosition.x < targetDesired - 4)
					{					
						ScrollToPage( currentPage );
					}
				}
				else
				{
					scrollInstant = false;
					startedAction = false;
				}
			}
			else
			{
				scrollInstant = false;
				startedAction = false;
			}
		}	
		
		// update label
		if( chapterLabel != null )
		{
			// Builds the key from the one-based page, so page 2 reads ChapterSelect_Chapter03.
			chapterLabel.GetComponent<tk2dTextMesh>().text 	= Language.Get( "ChapterSelect_Chapter0" +( CurrentPage() + 1 ).ToString() ).ToLower();
			chapterLabel.GetComponent<tk2dTextMesh>().Commit();
		}
		
		if(scaleFromSelection == true)
		{
			foreach( Transform child in scroller.contentContainer.transform )
			{
				if(child.gameObject.GetComponent<ChapterButton>()!=null || child.gameObject.GetComponent<ShopButton>()!=null || child.gameObject.GetComponent<UpgradeCostume>()!=null)
				{
					// Scale falls with the distance between the child and the visible page. With
					// scaleDistance 100 and minScale 0.6, a child 50 units off gets 1 - 0.5 * 0.6
					// = 0.7, and one about 67 or more units off is held at 0.6.
					float scale = Mathf.Abs( ( child.localPosition.x - Mathf.Abs( scroller.contentContainer.transform.localPosition.x ) ) / scaleDistance );
					scale = Mathf.Max( minScale, 1f - ( ( scale ) * minScale ) );
					child.localScale = new Vector3( scale, scale, child.localScale.z );
				}
			}
			
		}
		
		if(previousPage != CurrentPage())
		{	
			previousPage = CurrentPage();
			AudioClip sfx = (AudioClip)Resources.Load("Audio/sfx_menus_upgradescreen_scroll");
			SoundManager.PlaySFX(sfx, Game.sfxVolume);
			
			if( OnPageChange != null ) 
			{
				OnPageChange( CurrentPage() );	
			}
 			
		}
	}
	
	public void ScrollToPageInstant( int page )
	{
		if ( scroller == null )
		{
			scroller = GetComponent< tk2dUIScrollableArea >();
		}
		if( scroller != null )
		{			
			// Sets scrollToPercentEvent with progress already at 1, so the next ScrollToPageUpdate
			// ends at once, and scrollInstant stops the snap logic from running over it. A scroll
			// still running is restarted, so its old target is not kept.
			float c = -( page * pageWidth );
			scrollToPage = page;	
			scrollToPercentEvent = true;	
			startedAction = false;
			deltaLerpScrollTo = 1f;
			scrollInstant = true;
			scroller.contentContainer.transform.localPosition = new Vector3( c, scroller.contentContainer.transform.localPosition.y, scroller.contentContainer.transform.localPosition.z ); 		
		}
	}
	
	public void ScrollToPage( int page )
	{
		if( scroller!=null && scrollToPercentEvent == false)
		{
			scrollToPage 			= page;
			startedAction 			= false;
			deltaLerpScrollTo 		= 0f;
	
			scrollToPercentEvent 	= true;
			
		}

	
	}
	
	
	public void ScrollToNextPage()
	{
		if( scroller!=null && scrollToPercentEvent == false)
		{
			int targetLocation 		= Mathf.Min(maxPages - 1, CurrentPage() + 1);
			scrollToPage 			= targetLocation;
			
			startedAction 			= false;
			scrollToPercentEvent 	= true;
			deltaLerpScrollTo 		= 0f;			
		}

	}
	
	public void ScrollToPreviousPage()
	{
		if( scroller!=null && scrollToPercentEvent == false)
		{	
			int targetLocation 		= Mathf.Max(0, CurrentPage() - 1);
			scrollToPage 			= targetLocation;
			
			startedAction 			= false;
			scrollToPercentEvent 	= true;
			deltaLerpScrollTo 		= 0f;
		}

	}
	
	
}
