/*
 * Moves a rocket forward each frame, steering toward a target Transform while it exists and
 * otherwise toward a backup position. On any collision it damages the opposing side through
 * HealthScript, spawns an explosion, plays a sound and destroys itself. Each side takes its damage
 * from Stats at Awake, and isRed decides which tags count as hostile.
 */
using UnityEngine;

public class RocketScript : MonoBehaviour {
	
	TargetListManager targetListManager;
	
	public AudioClip boom;
	public ParticleSystem Explosion;
	public bool isRed;
	float rocketDamage = 200;
	float speed = 20;
	Transform target;
	Vector3 backupTarget = Vector3.zero;
	
	void Awake ()
	{
		if (isRed)
		rocketDamage = Stats.redPlayerMissileDamage;
		if (!isRed)
		rocketDamage = Stats.playerMissileDamage;
		targetListManager = GameObject.Find("ScriptHolder").GetComponent<TargetListManager>();
	}
	
	void Update ()
	{ 
		//homing or post-lose target
		if (target != null)
		{
			Vector3 pos = target.position + Vector3.up*0.5f;
			transform.LookAt(pos);
		}
		else if (backupTarget != Vector3.zero)
		{
			transform.LookAt (backupTarget);
		}
		
		// Distance is measured to backupTarget even while homing on target. Within 2 units, the
		// step drops to a fixed 0.1 units per frame, whatever the frame time.
		if (Vector3.Distance(backupTarget, transform.position )>2f)
			transform.Translate (Vector3.forward * Time.deltaTime * speed);
		else
			transform.Translate (Vector3.forward * 0.1f);
	}
	
	public float GetRocketDamage ()
	{
		return rocketDamage;
	}
	
	public void SetTarget (Transform tgt)
	{
		target = tgt;
	}

	public void SetBackupTarget (Vector3 pos)
	{
		backupTarget = pos;
	}
	
	void OnCollisionEnter (Collision collision)
	{
		BlowUp (collision.gameObject);
	}
	
	public void BlowUp (GameObject obj)
	{
		//check if you hit a base, for AI
		if (!isRed)
		{
			// Blue rockets damage objects whose tag contains "Enemy" or "Red". HealthScript is
			// looked up through parents, so hits on child colliders still count.
			if (obj.transform.tag.Contains("Enemy") || obj.transform.tag.Contains("Red"))
			{		
				if (obj.GetComponentInParent<HealthScript>()!=null )
				{
					obj.GetComponentInParent<HealthScript>().TakeDamage(rocketDamage);			
				}
			}			
		}
		else
		{
			if (obj.transform.tag.Contains("Blue"))
			{		
				if (obj.GetComponentInParent<HealthScript>()!=null )
				{
					obj.GetComponentInParent<HealthScript>().TakeDamage(rocketDamage);	
				}
			}				
		}
		
		//blow up
		Instantiate (Explosion, transform.position, transform.rotation);
		if (!isRed)
		{
			AudioSource.PlayClipAtPoint(boom, transform.position, Stats.soundEffectsVolume*0.9f);
		}
		else
		{
			// Red explosions are only heard within 30 units of the blue player. Volume falls off
			// linearly: at dist 20 and volume 1 it is 10/30 × 0.9 = 0.3.
			if (targetListManager.BluePlayer!=null)
			{
				float dist = Vector3.Distance(targetListManager.BluePlayer.transform.position, transform.position);
				if (dist < 30)
				{
					AudioSource.PlayClipAtPoint(boom, transform.position, (30-dist)/30*Stats.soundEffectsVolume*0.9f);
				}
			}
		}
		Destroy (gameObject);
		rocketDamage = 0;
		
	}

}
