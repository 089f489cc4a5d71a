/*
 * Moves a zombie toward its target each frame and, once it is within one unit, sends the target
 * ApplyDamage with attack.damage at most once a second. Its speed stays zero, so it stands still,
 * until SetupZombie picks a speed by type. ApplyDamage lowers health.hp, and at zero or below the
 * zombie lowers both of its room's counters and destroys itself.
 */
using UnityEngine;

/// <summary>
/// A zombie: it walks to its target at its type's speed and attacks it there once a second, until its
/// health runs out.
/// </summary>
public class ZombieAI : MonoBehaviour {
	public enum BodyType { simple, woman, heavy }

	public enum ZombieType { walker, runner }

	[System.Serializable]
	public class Attack {
		public MissionManager room;
		public float damage;
	}

	[System.Serializable]
	public class Speed {
		public float walkingSpeed;
		public float runningSpeed;
	}

	[System.Serializable]
	public class Health {
		public float hp;
	}

	public Attack attack = new Attack();
	public Transform target;
	public BodyType bodyType;
	public ZombieType type;
	public Speed zombieSpeed = new Speed();
	public Health health = new Health();

	private float speed;
	/// <summary>
	/// nextAttack starts at 0, so the first attack comes on the first frame in range.
	/// </summary>
	private float nextAttack;

	public void SetupZombie () {
		// Only a runner uses runningSpeed; a walker uses walkingSpeed.
		speed = type == ZombieType.runner ? zombieSpeed.runningSpeed : zombieSpeed.walkingSpeed;
	}

	void Update () {
		if (Vector3.Distance(transform.position, target.position) > 1f) {
			transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
		}
		else if (Time.time >= nextAttack) {
			nextAttack = Time.time + 1f;
			print(name + " attacks " + target.name);
			target.SendMessage("ApplyDamage", attack.damage, SendMessageOptions.DontRequireReceiver);
		}
	}

	void ApplyDamage (float damage) {
		health.hp -= damage;
		if (health.hp <= 0) {
			print(name + " dies");
			attack.room.remainingZombies--;
			attack.room.numberOnScene--;
			Destroy(gameObject);
		}
	}
}
