/*
 * Drives one crocodile enemy whose behaviour is chosen by currentType, reacting each frame to
 * flags shared through GlobalInfo.MainGameInfo. Start fires the animator trigger for the starting
 * type, and Update then runs that type's behaviour unless the game is paused. A Sleepy crocodile
 * flees once a shot is fired and, unless killed within four seconds, sets enemyReachedTarget. A
 * Hidden one starts bobbing on a tween, and a DeerHunter steers toward the deer and sets
 * missedObjective when it gets close. OnDamageBody and OnDamageHead set deathFlag, which stops
 * these behaviours and schedules the object's destruction.
 */
using UnityEngine;
using System.Collections;

public class CrocodileBehaviour : MonoBehaviour {
	public enum CrocodileType
	{
		Sleepy = 0,
		Crawling = 1,
		Hidden = 2,
		DeerHunter = 3,
		Patrol = 4
	}
	/// <summary>
	/// The type can change at runtime, because a DeerHunter switches itself to Hidden when
	/// hitRockFlag is set.
	/// </summary>
	public CrocodileType currentType;

	public Transform deer;
	public float health  = 100.0f;
	public float speed = 5.0f;

	private Animator animator;
	/// <summary>
	/// Marks that the reaction to a shot has begun, so the trigger, coroutine or tween starts only
	/// once; it also stops a DeerHunter from chasing.
	/// </summary>
	private bool runningFlag = false;
	/// <summary>
	/// Set by either damage method; it stops movement, the escape result and any further damage
	/// handling.
	/// </summary>
	private bool deathFlag = false;
	void Start () {
		animator = GetComponent<Animator>();
		if(currentType == CrocodileType.Crawling)
		{
			animator.SetTrigger("CrawlingFlag");
		}
		// Crawling and Patrol only get their start triggers here, since their Update branches are
		// empty.
		if(currentType == CrocodileType.DeerHunter ||
		   currentType == CrocodileType.Hidden     ||
		   currentType == CrocodileType.Patrol       )
		{
			animator.SetTrigger("Swim");
		}
	}
	
	// Update is called once per frame
	void Update () {
        if (GlobalInfo.MainGameInfo.pauseFlag)
            return;

		switch(currentType)
		{
		case CrocodileType.Sleepy:
		
				if(GlobalInfo.MainGameInfo.isFired)
				{
					if(!runningFlag)
					{
						runningFlag = true;
						animator.SetTrigger("IsFired");
						StartCoroutine(CrocodileWentRiver());
					}
					else
					{
						// Every fired frame after the first, the crocodile moves forward at 3
						// units per second in world space until it dies.
						if(!deathFlag)
						transform.Translate(transform.forward * 3.0f * Time.deltaTime, Space.World);
					}
				}
			break;
		case CrocodileType.Crawling:
			
			break;
		case CrocodileType.Hidden:
				// The tween is added only once; it moves the local position 0.5 units down, and
				// the ping-pong style then alternates between from and to, each leg taking a
				// random 5 to 10 seconds.
				if(GlobalInfo.MainGameInfo.isFired && !deathFlag && !runningFlag)
				{
					runningFlag = true;
					gameObject.AddComponent<TweenPosition>();
					GetComponent<TweenPosition>().from = transform.localPosition;
					GetComponent<TweenPosition>().to = new Vector3(transform.localPosition.x, 
					                                               transform.localPosition.y - 0.5f, 
					                                               transform.localPosition.z);
					GetComponent<TweenPosition>().duration = Random.Range(5.0f, 10.0f);
					GetComponent<TweenPosition>().style = UITweener.Style.PingPong;
					GetComponent<TweenPosition>().ResetToBeginning();
				}
				break;
		case CrocodileType.DeerHunter:
				if(!deathFlag)
				{
					if(GlobalInfo.MainGameInfo.hitRockFlag)
					{
						// The switch only takes effect next frame, so the chase code below still
						// runs this frame.
						currentType = CrocodileType.Hidden;
					}
                if(!runningFlag)
                {
					// The target point uses the crocodile's own height, so it turns and moves only
					// horizontally.
					Vector3 deerEndPos = new Vector3(deer.position.x, transform.position.y, deer.position.z);
					// The turn is gradual: with speed 5 at 60 frames per second, each frame closes
					// about 0.083 of the remaining angle.
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(deerEndPos - transform.position), Time.deltaTime * speed);
					transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
					{
						// This runs every frame while within 3 units, so the trigger and the flag
						// are set again each frame.
						if(Vector3.Distance(deerEndPos, transform.position) < 3.0f)
						{
							animator.SetTrigger("BiteFlag");
							GlobalInfo.MainGameInfo.missedObjective = true;
						}
					}
                }
				}
			break;
		case CrocodileType.Patrol:
			
			break;
		}
	}
	IEnumerator CrocodileWentRiver()
	{
		yield return new WaitForSeconds(4.0f);
		if(!deathFlag)
		{
			GlobalInfo.MainGameInfo.enemyReachedTarget = true;
		}
		
	}
	public void OnDamageBody(float damage)
	{
		if(deathFlag)
            return;
        // Body hits have no effect while currentMission is 1.
        if (GlobalInfo.MainGameInfo.currentMission == 1)
            return;
        if (health < 0.0f)
		{
			return;
		}

        // Death needs health strictly below zero: 100 health minus a 100 damage hit leaves 0, so
        // one more hit is needed.
        health -= damage;
        if (health < 0.0f)
        {
			deathFlag = true;
			animator.SetTrigger("DeathFlag");
			if(GetComponent<hoMove>() != null)
			{
				GetComponent<hoMove>().Stop();
			}
			if(GetComponent<TweenPosition>() != null)
			{
				Destroy(GetComponent<TweenPosition>());
			}
			// The five-second delay leaves time for the death animation before the object is
			// removed.
			Destroy(gameObject, 5.0f);
			GlobalInfo.MainGameInfo.killedNumber ++;
           
		}
        else
        {
			
        }
	}

	/// <summary>
	/// A head hit kills at once, ignoring both health and currentMission, unless the crocodile is
	/// already dead.
	/// </summary>
	public void OnDamageHead(float damage)
	{
        if (deathFlag)
			return;
			GlobalInfo.MainGameInfo.killedNumber ++;
			if(GetComponent<TweenPosition>() != null)
			{
				Destroy(GetComponent<TweenPosition>());
			}
			if(GetComponent<hoMove>() != null)
			{
				GetComponent<hoMove>().Stop();
			}
			deathFlag = true;
			animator.SetTrigger("DeathFlag");
			Destroy(gameObject, 5.0f);
			
	}
}
