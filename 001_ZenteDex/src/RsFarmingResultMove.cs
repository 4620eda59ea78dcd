/*
 * Moves a pooled reward object in two phases: it bounces sideways from its spawn point a set
 * number of times, then flies along a Bezier curve to a target position using RsUITweenTransform.
 * ShowAction fixes the start, bounce goal and target, then after a delay based on the creation
 * index starts the _ShowAction coroutine on the global time manager. When the flight tween's
 * duration has passed, the coroutine calls the overridable OnComplete, then invokes
 * OnActionFinished once and clears it. All positions are world or local depending on
 * tweenData.worldSpacePos.
 */
using UnityEngine;
using System.Collections;

public class RsFarmingResultMove : MonoBehaviour, IPoolObject
{
	/// <summary>
	/// Callback fired once after the flight and OnComplete; it is cleared afterwards and on
	/// despawn, so it must be set again before each ShowAction.
	/// </summary>
	public delegate void _OnActionFinished( RsFarmingResultMove move );
	public _OnActionFinished OnActionFinished = null;

	// -------------------------------------------------------------------
	// Bounce

	public float SpawnGapSeconds = 0.1f;

	/// <summary>
	/// Zero or less skips the bounce loop and AbsorbWaitSeconds, so the object flies straight from
	/// its start point.
	/// </summary>
	public float BounceSeconds = 0.5f;

	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public int	  BounceCount = 1;

	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public float   BounceRandomMinRange = 1f;
	
	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public float   BounceRandomMaxRange = 2f;
	
	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public float   BounceStartHeight = 1f;
	
	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public float   BounceMaxHeight = 2f;

	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public float   BounceRangeAttenuationRatio = 0.5f;

	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public float   BounceHeightAttenuationRatio = 0.5f;

	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public float   BounceSecondsAttenuationRatio = 1.0f;

	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public AnimationCurve BounceHeightCurve = new AnimationCurve( new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
	
	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public AnimationCurve BounceMoveCurve = new AnimationCurve( new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

	/// <summary>
	/// Pause after the last bounce before the flight starts; only reached when BounceSeconds is
	/// above zero.
	/// </summary>
	[RsDisplayAttribute("BounceSeconds", 0.0f, RsDisplayAttribute.eOperatorKind.Greater)]
	public float AbsorbWaitSeconds = 0.5f;

	// -------------------------------------------------------------------
	// Action

	public float Control0Pos = 0.25f;
	/// <summary>
	/// Control0Pos and Control1Pos are fractions along the straight path to the target;
	/// Control0Size and Control1Size are sideways offsets as fractions of that path's length.
	/// </summary>
	public float Control0Size = 0.5f;

	public float Control1Pos = 0.75f;
	public float Control1Size = 0.5f;

	public RsUITweenTransformData  tweenData  = new RsUITweenTransformData();

	/// <summary>
	/// Spawn position raised by BounceStartHeight; the bounce starts here and falls to the bounce
	/// goal at the original height.
	/// </summary>
	protected Vector3  mStartPos = new Vector3();
	protected Vector3  mBounceGoal = new Vector3();
	protected Vector3  mTargetPos = new Vector3();

	/// <summary>
	/// Copies all tuning values from a template; the curves are rebuilt from their keys so later
	/// edits to one object's curves do not change the other's.
	/// </summary>
	public void SetValueByOther(RsFarmingResultMove other)
	{
		{
			SpawnGapSeconds = other.SpawnGapSeconds;
			BounceSeconds = other.BounceSeconds;

			BounceRandomMinRange = other.BounceRandomMinRange;
			BounceRandomMaxRange = other.BounceRandomMaxRange;
			BounceStartHeight = other.BounceStartHeight;
			BounceMaxHeight = other.BounceMaxHeight;
			BounceCount = other.BounceCount;
			
			BounceRangeAttenuationRatio = other.BounceRangeAttenuationRatio;
			BounceHeightAttenuationRatio = other.BounceHeightAttenuationRatio;
			BounceSecondsAttenuationRatio = other.BounceSecondsAttenuationRatio;
			
			BounceHeightCurve = new AnimationCurve(other.BounceHeightCurve.keys);
			BounceMoveCurve = new AnimationCurve(other.BounceMoveCurve.keys);

			AbsorbWaitSeconds = other.AbsorbWaitSeconds;
		}

		Control0Pos = other.Control0Pos;
		Control0Size = other.Control0Size;
		
		Control1Pos = other.Control1Pos;
		Control1Size = other.Control1Size;
		
		tweenData.CopyTo(other.tweenData, transform);

	}	// end SetValueByOther

	/// <summary>
	/// Writes world or local position according to tweenData.worldSpacePos; GetPosition reads the
	/// same space, so every stored position must be in that space.
	/// </summary>
	private void SetPosition( Vector3 pos )
	{
		if( tweenData.worldSpacePos )
		{
			transform.position = pos;
		}
		else
		{
			transform.localPosition = pos;
		}
	}

	private Vector3 GetPosition()
	{
		if( tweenData.worldSpacePos )
		{
			return transform.position;
		}
		else
		{
			return transform.localPosition;
		}
	}

	/// <summary>
	/// Sets up the start, bounce goal and target, flattening z to zero, then starts the motion now
	/// or after a delay.
	/// </summary>
	public virtual void ShowAction(int createIndex, Vector3 currentPos, Vector3 targetPos)
	{
		mStartPos = new Vector3(currentPos.x, currentPos.y + BounceStartHeight, 0.0f);
		mTargetPos = new Vector3(targetPos.x, targetPos.y, 0.0f);

		SetPosition(mStartPos);

		// A random sideways distance is chosen only when both range bounds are positive; otherwise
		// the object lands back where it spawned.
		if( BounceRandomMinRange > 0.0f &&
			BounceRandomMaxRange > 0.0f)
		{
			float randomSingle = ZenteDex.Network.RsNetRandom.CreateRandomSingle(BounceRandomMinRange, BounceRandomMaxRange);
			// CreateRandomNumber modulo 2 gives 0 or 1; (0 - 0.5) * 2 = -1 and (1 - 0.5) * 2 = +1,
			// so the bounce goes left or right with the random distance.
			float Plus1OrMinus1 =  (((float)(ZenteDex.Network.RsNetRandom.CreateRandomNumber(0, 100) % 2) - 0.5f) * 2.0f);
			
			mBounceGoal = (currentPos + new Vector3( randomSingle * Plus1OrMinus1, 0.0f, 0.0f));
		
		}
		else
		{	// 범위를 지정하지 않았다, 그대로 출력한다
			mBounceGoal = currentPos;
		}


		RsUITweenTransform resultTween = GetComponent<RsUITweenTransform>();
		if( resultTween != null )
		{
			// Disabled so a tween component left from an earlier flight does not keep moving the
			// object during the bounce.
			resultTween.enabled = false;
		}

		// Staggers several pop-ups by creation index: with a 0.1 s gap, index 3 starts 0.3 s later
		// and index 0 starts at once.
		float delaySeconds = createIndex * SpawnGapSeconds;
		if(delaySeconds > 0.0f)
		{
			Invoke("DoShowAction", delaySeconds);
		}
		else
		{
			DoShowAction();
		}
	}

	private void DoShowAction()
	{
		// The coroutine runs on the global time manager rather than on this pooled object, so its
		// lifetime follows that manager.
		RsGlobalTimeMgr.Get.StartCoroutine(_ShowAction());
	}

	private IEnumerator _ShowAction()
	{
		SetPosition(mStartPos);

		// Bounce timing uses unscaled delta time, so each bounce plays at normal speed even when
		// the game's time scale changes.
		if(BounceSeconds > 0.0f)
		{
			Vector3 tempStartPos = mStartPos;
			Vector3 tempGoalPos = mBounceGoal;
			int		tempRemainCount = BounceCount;
			float	tempSeconds = BounceSeconds;
			float	tempHeight = BounceMaxHeight;
		
			float elapsedTime = 0.0f;
			
			// Each pass is one arc: first half rises from the start to a peak above the midpoint,
			// second half falls from that peak to the goal.
			while( tempRemainCount > 0)
			{
				--tempRemainCount;
			
				elapsedTime = 0.0f;
				
				// The peak sits over the midpoint at start height plus the current bounce height,
				// e.g. start y 1 and height 2 give a peak at y 3.
				Vector3 tempMidLowPos = ( tempGoalPos + tempStartPos ) / 2f;
				Vector3 tempMidHighPos = tempMidLowPos;
				tempMidHighPos.y = tempStartPos.y + tempHeight;
			
				if(tempSeconds > 0.0f)
				{
					while( elapsedTime < tempSeconds)
					{
						yield return null;
						
						elapsedTime += Time.unscaledDeltaTime;
						
						float timef = Mathf.Clamp01(elapsedTime / tempSeconds);
						// Both halves feed the curves a 0-to-1 value that rises toward the peak,
						// so a symmetric curve gives a symmetric arc.
						if( timef <= 0.5f)
						{
							// 올라간다
						   
							float curvef = timef * 2.0f;
								
							float resultY = Mathf.Lerp(tempStartPos.y, tempMidHighPos.y, BounceHeightCurve.Evaluate(curvef));
							float resultX = Mathf.Lerp(tempStartPos.x, tempMidLowPos.x, BounceMoveCurve.Evaluate(curvef));
								
							SetPosition(new Vector3(resultX, resultY, 0));
						}
						else if( timef < 1)
						{
							// 내려간다
							float curvef = 1.0f - ( (timef -0.5f) * 2f );
								
							// The parameter runs back from 1 to 0, interpolating from the goal
							// toward the peak, so the object lands exactly on the goal.
							float resultY = Mathf.Lerp(tempGoalPos.y, tempMidHighPos.y, BounceHeightCurve.Evaluate(curvef));
							float resultX = Mathf.Lerp(tempGoalPos.x, tempMidLowPos.x, BounceMoveCurve.Evaluate(curvef));
								
							SetPosition(new Vector3(resultX, resultY, 0));
						}
						else
						{
							// 목표위치에 도달한 시간이다
							SetPosition(tempGoalPos);
						}
					}
				}
				
				// 이전 이동 거리에 감쇠 비율을 곱한 만큼 이동한다.
				
				float dis = (tempGoalPos.x - tempStartPos.x) * BounceRangeAttenuationRatio;

				// 튀어오르는 시간도 감소된다
				tempSeconds =  tempSeconds * BounceSecondsAttenuationRatio;

				// 다음 튀어오르는 시작 지점은 이전 튀어오른 지점이다.
				tempStartPos = tempGoalPos;
				// 다음 튀어오르는 목표는 현재 목표에서 튀어오름 거리만클 이동한다.
				tempGoalPos.x +=  dis;
				// 튀어오르는 높이도 감소된다.
				tempHeight = tempHeight * BounceHeightAttenuationRatio;
			}
		
			// WaitForSeconds follows scaled time, unlike the bounce loop above.
			if( AbsorbWaitSeconds > 0.0f)
			{
				yield return new WaitForSeconds( AbsorbWaitSeconds );
			}
		
		}	// from bounce time if

		// Flight starts from wherever the bounce left the object, not from the stored goal.
		Vector3 currentPos = GetPosition();

		tweenData.mFrom.Trans		= null;
		tweenData.mFrom.Pos			= new Vector3(currentPos.x, currentPos.y, 0);

		tweenData.mTo.Trans			= null;
		tweenData.mTo.Pos			= new Vector3(mTargetPos.x, mTargetPos.y, 0);

		tweenData.mBezierControl0.Trans	= null;
		tweenData.mBezierControl1.Trans	= null;

		// The controls sit on the straight path, pushed sideways by right (dir × forward). From
		// (0,0) to (4,0), right is (0,-1), so defaults give controls (1,-2) and (3,-2).
		Vector3 dir = mTargetPos - GetPosition();
		Vector3 right = Vector3.Cross(dir.normalized, Vector3.forward);
		tweenData.mBezierControl0.Pos	= (Vector3.Lerp(currentPos, mTargetPos, Control0Pos) + ( right * dir.magnitude * Control0Size));
		tweenData.mBezierControl1.Pos	= (Vector3.Lerp(currentPos, mTargetPos, Control1Pos) + ( right * dir.magnitude * Control1Size));

		// The tween takes over the transform from here; this coroutine only waits out its duration
		// before finishing.
		RsUITweenTransform.Begin(this.gameObject, tweenData );

		yield return new WaitForSeconds(tweenData.Duration);

		// OnComplete runs before the callback, so subclass bookkeeping is done by the time the
		// finisher despawns or reuses the object.
		OnComplete();
			
		if( OnActionFinished != null )
		{
			OnActionFinished(this);
		}
		OnActionFinished = null;
	}

	// -------------------------------------------------------------------
	// 리소스 풀링 용 메소드

	public virtual void OnSpawned()
	{
	}
	/// <summary>
	/// Drops the finish callback so a pooled object cannot call back into its previous owner.
	/// </summary>
	public virtual void OnDespawned()
	{
		OnActionFinished = null;
	}

	// -------------------------------------------------------------------
	// 상속받아 확장하여 사용되는 메소드 

	protected virtual void OnComplete()
	{
	}
}
