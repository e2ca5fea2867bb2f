/*
 * Base for spawnable characters that holds health, state and an invincibility counter. Damage
 * lowers health only while the counter is zero or below and the character is alive, and it marks
 * death at zero health or less. When the character is a boss and a boss fight is running, Damage
 * also shakes the boss sprite and updates the boss health bar.
 */
using UnityEngine;

public class Character : SpawnableObject {
	
	public enum CharacterState{
		Idle,
		Moving,
		Defending,
		Attacking,
		ChargingUp,
		Arriving,
		Supporting,
		Leaving,
	}
	
	public bool isDead = false;
	public AudioClip deathSoundEffect;
	public CharacterState state = CharacterState.Idle;
	[System.NonSerialized]
	public CharacterState stateCopy;
	public int currentHealthPoints;
	public int startingHealthPoints;
	public int invincibleCount = 0;
	[System.NonSerialized]
	public int invincibleCopy;
	public string explosionName = "CharacterExplosion";
	private int lastHitId;

	public int LastHitID{
		get{return lastHitId;}
		set{lastHitId = value;}
	}
	
	/// <summary>
	/// Example: 10 health and 4 damage leave 6, and the id of this hit is recorded; a boss bar then
	/// shows 6/10 = 0.6.
	/// </summary>
	public virtual void Damage(int amount, int id){
		if(invincibleCount <= 0 && !isDead){
			this.lastHitId = id;
			currentHealthPoints -= amount;
			if(currentHealthPoints <= 0)
				isDead = true;
			if(this is Boss && EnemySpawnManager.Instance.FightingBoss){
				DisplayManager.Instance.BeginShakeBossSprite();
				// The float casts avoid integer division, which would give 0 for every value above
				// 0 and below full health.
				DisplayManager.Instance.bossHealthBar.sliderValue = (float)currentHealthPoints / (float)startingHealthPoints;
			}
		}
	}
	
	public void DisplayExplosion(){
		GameObject explosionObject = GameObjectPools.instance.CreateEffect(explosionName);
		if(explosionObject != null){
			explosionObject.transform.position = MyTransform.position;
			// The effect appears offset by (1, -0.5, 0) from the character's position.
			explosionObject.transform.position += new Vector3(1, -.5f, 0);
			explosionObject.SetActiveRecursively(true);
		}
	}

	void OnDisable(){
		// Stopping coroutines on disable keeps a pooled character from carrying running loops into
		// its next activation.
		StopAllCoroutines();
	}
}
