/*
 * Drives one object's animations from its configured clips. Awake checks the Animation component
 * and the clip array, then sorts each clip the component knows by name into start-forward,
 * start-back, stand or touch lists. StartAnimCycle plays a start clip for the current reading
 * direction, then enables touches and plays a stand clip. Play picks a random clip of a type and
 * PlayClip runs it. Update begins a new stand cycle whenever the object is touchable and idle, and
 * setNewTouch replaces what is playing with a matching touch clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (FxController)), RequireComponent (typeof (GizmoLD))]
public class AnimManager : MonoBehaviour {

	public Animation animPool;
	public AnimClipInformation[] objectAnimations;

	private FxController fxController;
	private DataManager dataManager;

	private List<AnimClipInformation> startClips = new List<AnimClipInformation>();
	private List<AnimClipInformation> startClipsBack = new List<AnimClipInformation>();

	private List<AnimClipInformation> standClips = new List<AnimClipInformation>();
	private List<AnimClipInformation> touchClips = new List<AnimClipInformation>();

	private AnimType currentObjectState;

	private bool canBeTouched;
	private bool isStanding;
	private bool isTouched;

    private AnimClipInformation currentChosenClip;

	void Awake()
	{
		dataManager = DataManager.GetInstance();
		fxController = GetComponent<FxController>();
		fxController.Init();
				
		bool hasError = false;
		if(animPool == null)
		{
			Debug.LogError("Object doesn't have Animation Component");
			hasError = true;
		}
		
		if(objectAnimations == null || (objectAnimations != null && objectAnimations.Length == 0))
		{
			Debug.LogError("No animation clips set for this object");
			hasError = true;
		}

		if(!hasError)
		{	
			foreach(var animClip in objectAnimations)
			{
				if(animPool[animClip.clip.name] != null)
				{
					// A length of zero means none was configured, so the component's own clip
					// length is used; PlayClip waits on this value.
					if(animClip.length == 0)
					{
						animClip.length = animPool[animClip.clip.name].clip.length;
					}
					
					animPool[animClip.clip.name].wrapMode = animClip.wrapMode;
					
					// Clips of any other type are kept in no list and are never picked by Play.
					if(animClip.type == AnimType.STAND)
					{
						standClips.Add(animClip);
					}
					else if(animClip.type == AnimType.START_PAGE_ANIM_FWD)
					{
						startClips.Add(animClip);
					}
					else if(animClip.type == AnimType.TOUCH)
					{
						touchClips.Add(animClip);
					}
					else if(animClip.type == AnimType.START_PAGE_ANIM_BACK)
					{
						startClipsBack.Add(animClip);
					}
				}
				else
				{
					Debug.LogError("Couldn't find animation clip " + animClip.clip.name + " in Animation Component");
				}
			}
		}
		
	}
	
	public IEnumerator StartAnimCycle() 
	{
		// The start clip is skipped once the object is touchable, so a repeated call goes straight
		// to standing.
		if(!canBeTouched && startClips != null && startClips.Count > 0)
		{
			if(dataManager.IsCurrentModeForward())
			{
				yield return StartCoroutine("Play", AnimType.START_PAGE_ANIM_FWD);
			}
			else
			{
				yield return StartCoroutine("Play", AnimType.START_PAGE_ANIM_BACK);
			}
		}
		
		// Set before standing starts so touches can take over from here on; isStanding is set at
		// once, as Update does, so Update does not start a second stand cycle.
		canBeTouched = true;
		isStanding = true;
		
		yield return StartCoroutine("Play", AnimType.STAND);
		
	}
	
	private IEnumerator Play(AnimType type) 
	{
		bool _tempIsTouched = false;
		bool _tempIsStanding = false;
		List<AnimClipInformation> listToPick = new List<AnimClipInformation>();
		switch(type)
		{
			case AnimType.START_PAGE_ANIM_FWD:
				listToPick = startClips;
				_tempIsTouched = false;
				_tempIsStanding = false;
				break;
			case AnimType.START_PAGE_ANIM_BACK:
				listToPick = startClipsBack;
				_tempIsTouched = false;
				_tempIsStanding = false;
				break;
			case AnimType.STAND:
				listToPick = standClips;
				_tempIsStanding = true;
				_tempIsTouched = false;
				break;
			case AnimType.TOUCH:
				listToPick = touchClips;
				_tempIsTouched = true;
				_tempIsStanding = false;
				break;
			default:
				break;
		}
		
		// With no clips for the type, Play only yields a frame and PlayClip never runs, so flags
		// set by the caller are not cleared here.
		if(listToPick == null  || (listToPick != null && listToPick.Count == 0))
		{
			yield return null;
		}
		else
		{
            AnimClipInformation chosenClip = listToPick[Random.Range(0, listToPick.Count)];
			if(chosenClip != null)
			{
				yield return StartCoroutine("PlayClip", new ChosenClip(_tempIsTouched, _tempIsStanding, chosenClip));
			}
			else
			{
				yield return null;
			}	
		}
	}
	/// <summary>
	/// Bundles the clip with its flags because StartCoroutine by name passes a single argument.
	/// </summary>
	public struct ChosenClip
	{
		public AnimClipInformation chosenClip;
		public bool isTouched;
		public bool isStanding;
		
		public ChosenClip(bool touched, bool stands, AnimClipInformation info)
		{
			isTouched = touched;
			isStanding = stands;
			chosenClip = info;
		}
	}
	
	private IEnumerator PlayClip(ChosenClip chosenClip)
	{
        // Set before the delay, so setNewTouch already checks canBeInterupted of a clip still
        // waiting to start.
        currentChosenClip = chosenClip.chosenClip;

		yield return new WaitForSeconds(chosenClip.chosenClip.delay);
        currentObjectState = chosenClip.chosenClip.type;
	    isTouched = chosenClip.isTouched;
	    isStanding = chosenClip.isStanding;

		if(chosenClip.chosenClip.particleSystemToEmitOnce != null && !chosenClip.chosenClip.particleSystemToEmitOnce.isPlaying)
		{
			chosenClip.chosenClip.particleSystemToEmitOnce.Play();
		}
		
		animPool.Stop();
		
		// Sound plays only when the clip has audio clips; passing false makes FxController stop
		// its looping source first.
		if(chosenClip.chosenClip.clips.audioClips.Length > 0)
		{
          fxController.playSound(chosenClip.chosenClip.clips, false);
		}

		animPool.CrossFade(chosenClip.chosenClip.clip.name, .1f);
		
		// Stand clips loop a random number of times: with maxAnimLoop 4 and length 2, the integer
		// Random.Range gives 1 to 3 cycles, so the wait is 2, 4 or 6 seconds; other types play
		// once.
		int nbIdleCycles = 1;
		if(isStanding)
		{
			nbIdleCycles = Random.Range(1, chosenClip.chosenClip.maxAnimLoop);
		}
		
		yield return new WaitForSeconds(nbIdleCycles*chosenClip.chosenClip.length);
		
		// Clearing both flags lets Update start the next stand cycle on a later frame, so a touch
		// clip also ends by returning to standing.
		isTouched = false;
		isStanding = false;
	}
	
	public void setNewTouch(TouchType touchType)
	{
		if(touchType == TouchType.NONE)
		{
			return;
		}
		
		if(canBeTouched)
		{
            if(currentChosenClip == null || (currentChosenClip != null && currentChosenClip.canBeInterupted))
            {
				List<AnimClipInformation> touchClipInformations = new List<AnimClipInformation>();
							
				foreach(var touchClip in touchClips)
				{
					if(touchType == touchClip.touchType)
					{
						touchClipInformations.Add(touchClip);
					}
				}
				
				if(touchClipInformations.Count > 0)
				{
					// Both are stopped by name, which works because they were started by name, so
					// no pending pick or running clip resets the flags afterwards.
					StopCoroutine("Play");
					StopCoroutine("PlayClip");
					isTouched = true;
					isStanding = false;
					StartCoroutine("PlayClip", new ChosenClip(isTouched, isStanding, touchClipInformations[Random.Range(0, touchClipInformations.Count)]));
				}
            }
		}
	}
	
	void Update () 
	{
		// isStanding is set before Play so this check fails while the stand clip's delay is still
		// running.
		if(canBeTouched && !isTouched && !isStanding)
		{
			isStanding = true;
			StartCoroutine("Play", AnimType.STAND);
		}
	}
}
