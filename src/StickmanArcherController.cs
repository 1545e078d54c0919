/*
 * Runs one stickman archer: Start sets up the animation layers, picks a skill controller, freezes
 * the body and selects the starting weapon. Bow aiming samples the bowing and pulling clips at
 * normalized times. A shot plays the shot clip and then, after a delay, fires an arrow from each
 * active WeaponGenerator in arrowPosition. Each fired slot is switched off until reloadArrow turns
 * it back on. setWeapon fills arrowPosition, which shot, _shot, reloadArrow and isShootable all
 * read, so UpdateWeapon has to run before the first shot. On death, die hands the body parts over
 * to 2D physics.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Event = UnityEngine.Event;
using UnityEngine.SceneManagement;
using System.Linq;
using System;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class StickmanArcherController : MonoBehaviour {

	/// <summary>
	/// Seconds that reloadArrow waits before switching every arrow position back on after a shot.
	/// </summary>
	public float arrowLoadingTime;
	[System.NonSerialized]
	public float SkillLoadingTime;
	[System.NonSerialized]
	public float SkillApplyTime;
	/// <summary>
	/// Seconds between starting the Skill clip and running ApplySkill.
	/// </summary>
	[System.NonSerialized]
	public StickmanStartGenerator startGenerator;	// joints and parts
	private Animation _anim;
	/// <summary>
	/// Seconds after death before the GameObject is destroyed; a negative value keeps it.
	/// </summary>
	public float destroyDelay;
	[System.NonSerialized]
	public RectTransform rectTransform;

	private StickmanArcherCharacter parentCharacter;

	public bool SpecialWeapon;
	public bool SpecialControllableSkill;

	/// <summary>
	/// Number of bonus arrows. While it is above zero, setWeapon selects identifier 1 instead of 0.
	/// Each shot lowers it by one after the shot clip's length, and addSuperArrow never lets it go
	/// below zero.
	/// </summary>
	public int superArrow;		// bonus arrow

	[HideInInspector]
	public BowGuideController _guide;	// guide simulator	
	[System.NonSerialized]
	public StickmanSkillController SkillController;
	[System.NonSerialized]
	public string StickmanPrefab;
	[System.NonSerialized]
	public string SkillStickmanPrefab;
	[System.NonSerialized]
	public StickmanControllableSkillController StickmanControllableSkillController;

	#region Data specified at start
	[System.NonSerialized]
	public StickmanArcherCharacter rival;		// rival Character
	#endregion

	[System.Serializable]
	public class TriggerEvent2D : UnityEvent<GameObject, Collider2D> {}
	public TriggerEvent2D onArrowTriggerEnter = new TriggerEvent2D();

	public UnityEvent onBowPulling = new UnityEvent();

	public ArrowController.ArrowEvent onArrowHit = new ArrowController.ArrowEvent();

	#region Index for animations
	[System.NonSerialized]
	public string idleState = "Idle";
	[System.NonSerialized]
	public string bowingState = "Bowing";
	[System.NonSerialized]
	public string pullingState = "Pulling";
	[System.NonSerialized]
	public string shotState = "Shot";
	[System.NonSerialized]
	public string beHitState = "beHit";
	[System.NonSerialized]
	public string walkToWardState = "WalkToWard";
	[System.NonSerialized]
	public string walkBackWardState = "WalkBackWard";
	[System.NonSerialized]
	public string walkStopState = "WalkStop";
	[System.NonSerialized]
	public string skillState = "Skill";
	#endregion

	// collider to ignore arrows spawn at start
	[System.NonSerialized]
	public List<Collider2D> ignoreList = new List<Collider2D>();

	[System.NonSerialized]	// dead or not
	public bool alive = true;

	/// <summary>
	/// When true, every transform of a spawned arrow goes to layer ArrowA if the owner's archer is
	/// on StickmanA, and to ArrowB otherwise.
	/// </summary>
	public bool controlArrowLayer = true;
	/// <summary>
	/// Multiplies the shot clip length to give the wait before arrows spawn; for example, 1 with a
	/// 0.5 s clip spawns at 0.5 s.
	/// </summary>
	public float delayShot = 1;

	[System.NonSerialized]
	public bool UsingSkill;		// is it using special skill?
	public UnityEvent OnUseSkill = new UnityEvent();
	public UnityEvent OnApplySkill = new UnityEvent();
	public UnityEvent OnArrowShoot = new UnityEvent();


	// internal variables
	private bool CurrentSpecialControllableSkill;		// Current Controllerable Skill mode
	/// <summary>
	/// WeaponGenerator children that were active and not Destroyed the last time setWeapon ran.
	/// </summary>
	private WeaponGenerator[] arrowPosition;

	// always read normalized values
	private float normalizedArrowForce;
	/// <summary>
	/// Together with normalizedArrowForce, keeps the last pose given to bowling, so the overload
	/// without parameters can apply it again.
	/// </summary>
	private float normalizedAngle;
	/// <summary>
	/// Set while _shot is waiting; any other _shot started during that wait exits at once.
	/// </summary>
	private bool inShooting;
	

	public Animation anim {
		get {
			if (_anim == null) {
				_anim = GetComponent<Animation>();
			}
			return _anim;
		}
	}

	public BowGuideController guide {
		get {
			if (_guide == null) {
				// The true argument lets the search find a guide on an inactive child.
				_guide = GetComponentInChildren<BowGuideController>(true);
			}
			return _guide;
		}
	}

	// Use this for initialization
	void Start () {

		startGenerator = GetComponent<StickmanStartGenerator>();
		rectTransform = GetComponent<RectTransform>();
		// push down
		startGenerator.enableJoints(false);
                

		// In legacy Animation a higher layer takes priority. beHit (3) overrides bowing (2), and
		// bowing overrides pulling (1). Speed 0 keeps bowing and pulling from advancing by
		// themselves, because setBow drives them through normalizedTime.
		anim[bowingState].layer = 2;
		anim[bowingState].speed = 0;
		anim[pullingState].layer = 1;
		anim[pullingState].speed = 0;

		anim[beHitState].layer = 3;

		// idle motion strength
		anim[idleState].weight = 0.1f;

		// Walk clips sit on the top layer, but with weight 0.2 the rest of the weight still goes
		// to the lower layers.
		anim[walkToWardState].layer = 4; 
		anim[walkBackWardState].layer = 4; 
		anim[walkStopState].layer = 4; 
		anim[walkToWardState].weight = 0.2f; 
		anim[walkBackWardState].weight = 0.2f; 
		anim[walkStopState].weight = 0.2f; 

		// A non-null SkillStickmanPrefab selects the controllable skill. Otherwise a plain skill
		// controller is added, and only if a Skill clip exists; that clip then plays at full
		// weight on layer 0.
		if (SkillStickmanPrefab != null) {
			this.StickmanControllableSkillController = this.gameObject.AddComponent<StickmanControllableSkillController>();
			this.StickmanControllableSkillController.Archer = this;
		}
		else if (anim[skillState] != null) {
			SkillController = this.gameObject.AddComponent<StickmanSkillController>();
			SkillController.Archer = this;
			anim[skillState].layer = 0;
			anim[skillState].speed = 1;
			anim[skillState].weight = 1;
		}
                
		startGenerator.beStatic(true);

        // parentCharacter has to be set before UpdateWeapon, because SetSpecialControllableSkill
        // passes it on.
        parentCharacter = UniGOFunc.getParent(transform, typeof(StickmanArcherCharacter)).GetComponent<StickmanArcherCharacter>();
		UpdateWeapon();
	}

	/// <summary>
	/// Keeps the current rival unless force is set or that rival is gone or dead. Otherwise it
	/// takes the first alive character on a different layer, which is null if there is none.
	/// </summary>
	public void updateRival(bool force) {
		if (force || rival == null || !rival.archer.alive) {
			rival = FindObjectsOfType<StickmanArcherCharacter>().Where(rivalArcher => {
				return rivalArcher.gameObject.layer != gameObject.layer && rivalArcher.archer.alive;
			}).FirstOrDefault();
		}
	}

	public bool IsAbleUseSkill() {
		return !parentCharacter.freeze && anim.IsPlaying(idleState);
	}

	public bool UseSkill() {
		if (UsingSkill) {
			return false;	// Can't use skill while another skill being used
		}

		// to see the special weapon change and skill will occur at the same time
		setSpecialWeapon(true);
		if (anim.IsPlaying(idleState)) {
			updateRival(true);
			if (rival != null) {
				// Turns to face the rival by setting the x scale to laydau of the horizontal
				// offset times the absolute x scale.
				transform.localScale = new Vector3(
					UniversalFunc.laydau(rival.transform.position.x - transform.position.x) * Mathf.Abs(transform.localScale.x),
					transform.localScale.y,
					transform.localScale.z
				);
				UsingSkill = true;
				anim.Play(skillState);
				// Both timers run on startGenerator. If SkillApplyTime is longer than the Skill
				// clip, ApplySkill runs after the reset to idle and the normal weapon.
				startGenerator.StartCoroutine(UniGOFunc.delayCoroutine(() => {
					ApplySkill();	// after delay, shoot special weapon
				} ,SkillApplyTime));
				startGenerator.StartCoroutine(UniGOFunc.delayCoroutine(() => {
					UsingSkill = false;		// Ability of using another skill is restored				
					idle();
					setSpecialWeapon(false);
				} ,anim[skillState].length));
				OnUseSkill.Invoke();
				return true;
			}
			else {
				return false;
			}
		}
		else {
			return false;
		}
	}

	void ApplySkill() {
		updateRival(false);		// Default Weapon is used regardless of the target alive or not
		OnApplySkill.Invoke();
	}

	public void UpdateWeapon() {
		SetSpecialControllableSkill(SpecialControllableSkill);

		// SpecialWeapon turns on WeaponRegister 1. Otherwise arrow generator 1 is chosen while
		// superArrow is above zero, and 0 when it is zero.
		if (SpecialWeapon) {
			SetRegisterWeapon(1);
		} else {
			setWeapon(superArrow > 0 ? 1 : 0);
		}
	}

	public void SetSpecialControllableSkill(bool IsControllableSkill) {
		// IsControllableSkill 값이 바뀌었을 때만 Weapon 을 바꾼다.
		if (IsControllableSkill != this.CurrentSpecialControllableSkill) {
			StickmanWeaponUpdateFunction.SetWeapon(parentCharacter, IsControllableSkill ? Resources.Load<StickmanArcherCharacter>(SkillStickmanPrefab) : Resources.Load<StickmanArcherCharacter>(StickmanPrefab));
			this.CurrentSpecialControllableSkill = IsControllableSkill;
		}
	}

	public void setSpecialWeapon(bool SpecialWeapon) {
		this.SpecialWeapon = SpecialWeapon;
		UpdateWeapon();
	}

	private void SetRegisterWeapon(int id) {
		foreach (var weaponRegister in transform.GetComponentsInChildren<WeaponRegister>(true)) {
			// Exactly the registers whose Identity equals id stay active; this includes inactive
			// ones, because of the true argument.
			weaponRegister.gameObject.SetActive(weaponRegister.Identity == id);
		}
	}

	/// <summary>
	/// Example: with identifiers [0, 0, 1] and weaponID 1, the one with 1 is activated and both 0s
	/// are deactivated. With weaponID 2 there is no match, so it falls back to
	/// weapons[0].identifier, which is 0.
	/// </summary>
	private void setWeapon(int weaponID) {
		// toggle registre off
		SetRegisterWeapon(0);
		
		// get possible arrow position
		var weapons = transform.GetComponentsInChildren<WeaponIdentifier>(true);
		if (weapons.Length == 0)
			return;

		// get arrow genenerator matching given weaponID
		WeaponIdentifier[] fitID = weapons.Where(x => x.identifier == weaponID).ToArray();
		if (fitID == null || fitID.Length == 0) {
			// if theres no match id(given weaponID is not in the arrow generator id list)
			// get the basic arrow id from the first arrow generator
			fitID = weapons.Where(x => x.identifier == weapons[0].identifier).ToArray();
		}
		if (fitID == null || fitID.Length == 0)
			return;	// not sure but just in case
		
		// get the arrow generators which don't match the selected arrow id
		var filtered = weapons.Where(x => x.identifier != fitID[0].identifier).ToArray();

		// activate matched arrow generators
		foreach (var fit in fitID) {
			fit.gameObject.SetActive(true);
		}
		// deactivate unmatched arrow generators
		foreach (var filter in filtered) {
			filter.gameObject.SetActive(false);
		}

		// Without the true argument only active generators are returned, so this collects those
		// under the objects just activated, skipping Destroyed ones.
		this.arrowPosition = gameObject.transform.GetComponentsInChildren<WeaponGenerator>().Where(wp => !wp.Destroyed).ToArray();
	}

	void OnArrowTriggerEnter(GameObject arrow, Collider2D coll) {
		onArrowTriggerEnter.Invoke(arrow, coll);
	}

	/// <summary>
	/// genNewArrow registers this on every spawned arrow. It checks for a kill at the end of the
	/// frame, forwards the hit, and then removes the arrow's ColliderCallbackInterface components.
	/// </summary>
	void OnArrowHit(float damage, ArrowController arrow, Collision2D coll) {
		StickmanArcherCharacter enemyArcher = coll.transform.GetComponentInParent<StickmanArcherCharacter>();
		if (enemyArcher != null) {
			StartCoroutine(healthEnd(enemyArcher, enemyArcher.health));
		}
		
		onArrowHit.Invoke(damage, arrow, coll);

		foreach (var cci in arrow.GetComponents<ColliderCallbackInterface>()) {
			Destroy(cci);
		}
	}

	IEnumerator healthEnd(StickmanArcherCharacter enemyArcher, HealthController enemyHealth) {
		// arrowHit, which applies the damage, is added to the same onHit event after this
		// listener. Waiting for the end of the frame lets it run before currentHealth is read.
		yield return new WaitForEndOfFrame();
		if (enemyHealth.currentHealth <= 0) {
			string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

			if (!parentCharacter.dieforCoin) {
				// Weapon-kill and headshot achievements count in three scenes. The plain kill
				// achievement below counts in only two, and none of them count when dieforCoin is
				// set.
				if (sceneName.Equals("PlayingScene") || sceneName.Equals("PlayingSceneRight") || sceneName.Equals("TwoPlayer")) { //특수무기로 처치
					int achievementWeaponID = ArchievementList.instance.AchievementWeaponKillEnemy();

					if (parentCharacter.weaponID == achievementWeaponID) {
						ArchievementList.instance.addWeaponKillEnemyAchievement(1);
					}

					if (enemyArcher.headshot) { //헤드샷으로 처치
						ArchievementList.instance.addHeadshotArchievement(1);
					}


				}
			}

			if (!parentCharacter.dieforCoin) {
				if (sceneName.Equals("PlayingScene") || sceneName.Equals("PlayingSceneRight")) { // 적 처치 업적
					ArchievementList.instance.addKillEnemyArchievement(1);
				}
			}
		}
	}

	public void beHit() {
		anim.Play(beHitState);
	}

	public void setBow(float bowing, float pulling) {
		if (!alive) return;
		// Starting pulling and bowing and stopping idle happens once; later calls only move the
		// times.
		if (!anim.IsPlaying(pullingState)) {
			anim.Play(pullingState);		// play pulling animation preventively
			anim.Play(bowingState);
			anim.Stop(idleState);
		}

		// A negative value leaves that clip where it is. Other values are clamped to 0..1, so 1.3
		// becomes 1. Sample applies the pose at once.
		if (bowing >= 0) {
			anim[bowingState].normalizedTime = Mathf.Max(0, Mathf.Min(1, bowing));
		}
		if (pulling >= 0) {
			anim[pullingState].normalizedTime = Mathf.Max(0, Mathf.Min(1, pulling));
		}

		anim.Sample();
	}

	public void showGuide(Vector2 v, Vector2 a, Color color) {
		BowGuideController guide = this.guide;
		if (guide == null)
			return;
		guide.preview(v, a, color);
	}

	public void hideGuide() {
		BowGuideController guide = this.guide;
		if (guide == null)
			return;
		guide.hide();
	}

	public void idle() {		// freeze at current time
		anim.Stop(bowingState);
		anim.Stop(pullingState);
		anim[idleState].time = 0;
		anim.Play(idleState);
		anim.Sample();
	}

	public void shotAnim() {
		anim.Stop(bowingState);
		anim.Stop(pullingState);
		anim.Play(shotState);
		// Idle is queued to start after the shot clip ends.
		anim.PlayQueued(idleState, QueueMode.CompleteOthers);
	}
	
	//stopAnimation 함수가 execute후에 설정한 시간이 지나고 멈춰버림.
	public IEnumerator stopAnimation(bool stop, float time) {
		//stop時短い時間待ち(アニメーション再生のため)
		yield return new WaitForSeconds(time);
		// Switching off the component keeps the last sampled pose from being driven any further;
		// die waits 0.02 s before doing this.
		anim.enabled = !stop;
	}

	public void walkToWard() {
		anim.Play(walkToWardState);
	}

	public void walkBackWard() {
		anim.Play(walkBackWardState);
	}

	public void walkStop() {
		anim.Play(walkStopState);
	}

	public void die(Rigidbody2D beHitRigidbody, Vector2 contactForce) {
		if (!alive) return;

		PhysicsMaterial2D stickman = Resources.Load<PhysicsMaterial2D>("Stickman");
		// Every collider, inactive ones included, gets the "Stickman" physics material.
		foreach (var collider in transform.GetComponentsInChildren<Collider2D>(true))
			collider.sharedMaterial = stickman;
		
		foreach (var aspect in startGenerator.GetComponentsInChildren<AspectRatioFitter>(true))
			Destroy(aspect);

		// Each part is anchored at its parent's centre while keeping its size and world position,
		// so it no longer depends on its parent's rect.
		foreach (RectTransform rect in startGenerator.GetComponentsInChildren<RectTransform>(true)) {

			Vector3 backup = rect.position;
			Vector2 size = rect.rect.size;
			rect.anchorMin = new Vector2(0.5f, 0.5f);
			rect.anchorMax = new Vector2(0.5f, 0.5f);
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
			rect.position = backup;

		}
		
                
		// Order: make the parts non-static, turn the joints on, reset the hinges, then stop the
		// fixed joints from recalculating their connected anchors.
		startGenerator.beStatic(false);	// release
		startGenerator.enableJoints(true);
		startGenerator.resetHingeJoint2D();
		foreach (var fixedJoint in startGenerator.GetComponentsInChildren<FixedJoint2D>(true)) {
			fixedJoint.autoConfigureConnectedAnchor = false;
		}

		// From here on setBow, bowling, shot and die return at once.
		alive = false;	// not controllable
		anim.Play(idleState);
		anim[idleState].speed = 0;
		anim[idleState].normalizedTime = 0;
		StartCoroutine(stopAnimation(true, 0.02f));
           

		// hit
		if (beHitRigidbody != null) {
			beHitRigidbody.AddForce(contactForce, ForceMode2D.Impulse);
		}
		
		float minAimAngle = 20;
		float maxAimAngle = 50;
		float minAngle = 20;
		float maxAngle = 30;
		float aimAngle = Random.Range(minAimAngle, maxAimAngle);
		float angle = Random.Range(minAngle, maxAngle);
		float beginAngle = Random.Range(-45f, 60f);
		float endAngle = Random.Range(135f, 45f);
		if (contactForce.x < 90) {		// beHit From left
			beginAngle = 180 - beginAngle;
			endAngle = 180 - endAngle;
		}
		
		// Reparents under the transform UniGOFunc.getParent returns for Canvas.
		transform.SetParent(UniGOFunc.getParent(transform, typeof(Canvas)));

		if (destroyDelay >= 0) {
			Destroy(gameObject, destroyDelay);
		}
	}

	private IEnumerator minusSuperArrow(float delay) {
		yield return new WaitForSeconds(delay);
		addSuperArrow(-1);
	}

	/// <summary>
	/// Clamped at zero; for example, superArrow 0 with -1 stays 0 and UpdateWeapon is skipped.
	/// </summary>
	public void addSuperArrow(int number) {
		int newCount = Mathf.Max(superArrow + number, 0);
		if (newCount != superArrow) {
			superArrow = newCount;
			UpdateWeapon();
		}
	}

	private int randomSign() {
		return (Random.Range(0, 100) % 2 == 0) ? 1 : -1;
	}

	public void shot(float arrowForce, float angle, Vector3 destPos) {
		if (!alive) {
			return;
		}

		// A negative force or no loaded position returns the archer to idle instead of shooting.
		if (arrowForce >= 0 && isShootable()) {
			StartCoroutine(_shot(arrowForce, angle, destPos, anim[shotState].length * delayShot));
			StartCoroutine(minusSuperArrow(anim[shotState].length));
			shotAnim();
		} else {
			idle();
		}
	}

	public void bowling() {			// minimum arrow flying
		bowling(normalizedArrowForce, normalizedAngle);
	}

	public void bowling(float normalizedArrowForce, float normalizedAngle) {
		if (!alive) {
			return;
		}
		onBowPulling.Invoke();
		setBow(normalizedAngle, normalizedArrowForce);
		this.normalizedArrowForce = normalizedArrowForce;
		this.normalizedAngle = normalizedAngle;
	}

	/// <summary>
	/// For each active position: switch it off, spawn its prefab at angle plus angleOffset, set the
	/// layers, shoot, and schedule a reload. If the destination speed is NaN, the given speed is
	/// used.
	/// </summary>
	private IEnumerator _shot(float speed, float angle, Vector3 dest, float delay) {
		if (inShooting) { yield break; }
		inShooting = true;
		
		yield return new WaitForSeconds(delay);

        foreach (var pos in arrowPosition) {
            if (pos.gameObject.activeSelf) {
                pos.gameObject.SetActive(false);
                float angleOffset = pos.angleOffset;
                var newArrow = genNewArrow(pos.arrowPrefab, UniGOFunc.getParent(transform, typeof(Canvas)), pos.rectTransform, angle + angleOffset);
                if (controlArrowLayer) {
                    if (parentCharacter.archer.gameObject.layer == LayerMask.NameToLayer("StickmanA"))
                        foreach (var tr in newArrow.GetComponentsInChildren<Transform>())	// Arrow Layer per Character
                            tr.gameObject.layer = LayerMask.NameToLayer("ArrowA");
                    else
                        foreach (var tr in newArrow.GetComponentsInChildren<Transform>())	// Arrow Layer per Character
                            tr.gameObject.layer = LayerMask.NameToLayer("ArrowB");
                }
                ArrowController ac = newArrow.GetComponent<ArrowController>();
                // if Nan consider as normal arrow
                float destinationSpeed = ac.angleToSpeedToDestination(angle, dest);
                ac.shot(float.IsNaN(destinationSpeed) ? speed : destinationSpeed);

                StartCoroutine(reloadArrow(arrowLoadingTime));

                ac.onHit.AddListener(arrowHit);

                inShooting = false;
            }
        }
        OnArrowShoot.Invoke();
	}

	private IEnumerator reloadArrow(float time) {
		yield return new WaitForSeconds(time);
		// Every stored position is reactivated, even ones that were inactive before the shot.
		foreach (var pos in arrowPosition) {
			pos.gameObject.SetActive(true);
		}
	}

	private RectTransform genNewArrow(RectTransform prefab, Transform parent, RectTransform point, float angle) {
		// place arrow on parent from point
		RectTransform arrow = Instantiate(prefab, parent, false);

        // add event listener
        arrow.GetComponent<ArrowController>().onHit.AddListener(OnArrowHit);

		// When the archer is mirrored, the arrow is mirrored as well and rotated by angle - 180;
		// for example, 30 becomes -150.
		if (transform.lossyScale.x < 0) {
			arrow.localScale = new Vector3(-UniversalFunc.laydau(arrow.parent.lossyScale.x) * arrow.localScale.x, arrow.localScale.y, arrow.localScale.z);
			arrow.rotation = Quaternion.Euler(0, 0, angle - 180);
		} else {
			arrow.rotation = Quaternion.Euler(0, 0, angle);
		}

		// Moves the arrow so that its rect centre lands on the centre of point's rect.
		arrow.position = point.TransformPoint(point.rect.center)
		                    - arrow.TransformVector(arrow.rect.center);

		// Trigger entries of the arrow are forwarded through onArrowTriggerEnter.
		arrow.gameObject.AddComponent<TriggerEnterExitCallback2D>().onTriggerEnter.AddListener(OnArrowTriggerEnter);

		// arrow에 붙은 collider도 ignore
		Collider2D[] arrowPart = arrow.GetComponentsInChildren<Collider2D>(true);
		// ignore list for ignore collision excepts
		foreach (var ignoreCollider in ignoreList) {
			// Arrow colliders ignore every collider in ignoreList and, below, the owner's first
			// ShieldController collider.
			foreach (var collider in arrowPart) {
				Physics2D.IgnoreCollision(collider, ignoreCollider);
			}
		}
        if (parentCharacter != null)
            if (parentCharacter.GetComponentInChildren<ShieldController>() != null)
            {
                var shield = parentCharacter.GetComponentInChildren<ShieldController>().GetComponent<Collider2D>();
                foreach (var collider in arrowPart)
                {
                    Physics2D.IgnoreCollision(collider, shield);
                }
            }

		foreach (var _t in arrow.GetComponentsInChildren<TrailRenderer>(true)) {
			_t.Clear();
		}

		return arrow;
	}

	/// <summary>
	/// Damage goes through only if the hit collider sits under a CharacterDamageReceiver. On
	/// success, stopDestroy is called on the arrow before beHit.
	/// </summary>
	public void arrowHit(float _damage, ArrowController arrow, Collision2D coll) {
		// return if no collision happens
		Transform receiver = UniGOFunc.getParent(coll.collider.transform, typeof(CharacterDamageReceiver));
		CharacterDamageReceiver character = receiver.GetComponent<CharacterDamageReceiver>();
		if (character == null) {
			return;
		}

		arrow.stopDestroy();

		// success to hit
		character.beHit(_damage, coll);
	}

	/// <summary>
	/// False during a skill, when every position is inactive or when the array is empty.
	/// </summary>
	public bool isShootable() {
		if (UsingSkill) return false;
		foreach (var pos in arrowPosition) {
			if (pos.gameObject.activeSelf) {
				return true;
			}
		}
		return false;
	}
}
