/*
 * Manages one stickman archer's life cycle: damage, pickups, buffs, status effects and death.
 * Awake loads the prefabs and sounds from Resources and wires the arrow-trigger, damage and
 * health-death events, so events flow into beHit, _OnArrowTriggerEnter and die. Damage paths
 * record a HealthChangeType, spawn blood, remember the impact in lastImpactInfo and then lower
 * health, which may fire death. die reads lastImpactInfo to fling the body, then stops motion,
 * pays coins and schedules destruction. In the "Countdown" and "Survival" scenes each granted item
 * is also reported to the server with an item code.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Assertions;


/// <summary>
/// Finds its Health child and archer controller at Awake, so both must exist in the hierarchy
/// before the object wakes.
/// </summary>
public class StickmanArcherCharacter : MonoBehaviour
{
    public enum HealthChangeType
    {
        damage, headshot, boom, buffHealth
    }

    [NonSerialized] public int weaponID = 0;

    /// <summary>
    /// A negative value skips the delayed Destroy in die, so the corpse stays in the scene.
    /// </summary>
    public float destroyDelay = 0;
    /// <summary>
    /// A hit collider, or its parent, whose name is in this list counts as a headshot and triples
    /// the damage in the private beHit.
    /// </summary>
    public string[] x2DamageName;
    [NonSerialized] public HealthController health;

    private Transform healthUpAnimation;
    private RectTransform _rectTransform;

    public RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }

            return _rectTransform;
        }
    }

    private StickmanArcherController _archer;

    /// <summary>
    /// Cached lazily; the search includes inactive children, so the archer is found even while
    /// disabled.
    /// </summary>
    public StickmanArcherController archer
    {
        get
        {
            if (_archer == null)
            {
                _archer = GetComponentInChildren<StickmanArcherController>(true);
            }

            return _archer;
        }
    }

    private FreezeElement freezePrefab;
    private ShieldController shieldPrefab;
    private CoinTakeController coinTakePrefab;

    public bool immortal = false;
    public bool dieforCoin = false;
    public float automaticStickmanStartBowing;

    private bool _freeze;

    /// <summary>
    /// Disables the archer's animator while frozen. The events fire before _freeze is stored, so
    /// listeners that read freeze during the call still see the old value.
    /// </summary>
    public bool freeze
    {
        get { return _freeze; }
        set
        {
            this.archer.anim.enabled = !value;
            if (value)
            {
                this.onFreeze.Invoke();
            }
            else
            {
                this.onUnfreeze.Invoke();
            }
            _freeze = value;
        }
    }

    /// <summary>
    /// Every heal, hit and headshot appends its kind here; nothing in this class clears the list.
    /// </summary>
    public List<HealthChangeType> healthChanges = new List<HealthChangeType>();

    /// <summary>
    /// Only set to true here (on a collision headshot) and never cleared here; die reads it to
    /// choose the coin reward.
    /// </summary>
    [NonSerialized] public bool headshot;

    private RectTransform blood;

    private Transform headShotPrefab;

    public AudioClip beHitSound;

    public AudioClip dieSound;

    [NonSerialized] public AudioSource audioSource;

    public bool lowHealthAlert = false;

    /// <summary>
    /// Written by each beHit and read by die to choose the rigidbody and force of the death fling;
    /// null means the last hit found no body part.
    /// </summary>
    public LastImpactInfo lastImpactInfo = null;

    public class LastImpactInfo
    {
        public Rigidbody2D Rigidbody;
        public Collider2D Collider;
        public Vector2 Force;
    }

    /// <summary>
    /// Resources prefabs are loaded here rather than in Start because other objects may call the
    /// item methods right after creation.
    /// </summary>
    private void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.volume = 1.0f;
        this.coinTakePrefab = ((Resources.Load("CoinTake", typeof(Transform)) as Transform)).GetComponent<CoinTakeController>();
        this.freezePrefab = ((Resources.Load("freeze", typeof(Transform)) as Transform)).GetComponent<FreezeElement>();
        this.shieldPrefab = ((Resources.Load("shield", typeof(Transform)) as Transform)).GetComponent<ShieldController>();
        this.health = this.transform.Find("Health").GetComponent<HealthController>();
        this.blood = Resources.Load("Blood", typeof(RectTransform)) as RectTransform;
        this.headShotPrefab = Resources.Load("HeadshotTip", typeof(Transform)) as Transform;
        this.healthUpAnimation = Resources.Load("HealthUpAnimation", typeof(Transform)) as Transform;
        this.archer.onArrowTriggerEnter.AddListener(this.OnArrowTriggerEnter);
        // Health reaching zero routes into the parameterless die, which builds the fling from
        // lastImpactInfo.
        this.health.onDie.AddListener(delegate ()
        {
            this.die();
        });
        
        // The damage receiver sits on the archer object so its collisions land there; its onBeHit
        // goes to whichever beHit overload matches the event's signature.
        this.archer.gameObject.AddComponent<CharacterDamageReceiver>().onBeHit.AddListener(beHit);
 
    }

    [NonSerialized] public UnityEvent onDie = new UnityEvent();
    [NonSerialized] public UnityEvent onFreeze = new UnityEvent();
    [NonSerialized] public UnityEvent onUnfreeze = new UnityEvent();

    /// <summary>
    /// Falls back to the "behit" and "die" clips only when none were assigned in the inspector.
    /// </summary>
    private void Start()
    {
        if (this.beHitSound == null)
        {
            this.beHitSound = Resources.Load("behit", typeof(AudioClip)) as AudioClip;
        }

        if (this.dieSound == null)
        {
            this.dieSound = Resources.Load("die", typeof(AudioClip)) as AudioClip;
        }

        this.onUnfreeze.AddListener(this.archer.idle);
        // Child images stop taking UI raycasts, so the character never blocks clicks meant for UI
        // behind it.
        foreach (var image in this.GetComponentsInChildren<Image>())
        {
            image.raycastTarget = false;
        }

        this.health.lowHealthAlert = this.lowHealthAlert;

    }

    /// <summary>
    /// Online mode is detected only by the active scene's name; any other scene skips every server
    /// report.
    /// </summary>
    private static bool isOnlineCountdown()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Countdown");
    }

    private static bool isOnlineSurvival()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Survival");
    }

    /// <summary>
    /// UnityEvent listeners must return void, so this wrapper drops the bool result.
    /// </summary>
    private void OnArrowTriggerEnter(GameObject arrow, Collider2D coll)
    {
        _OnArrowTriggerEnter(arrow, coll);
    }

    [NonSerialized]public bool lastHitHeadshot;

    public bool forceUseItem = true;
    public bool forceUseVideoReward = true;

    /// <summary>
    /// Returns true when the touched collider was used as a pickup and false when it is not an
    /// item, so callers can tell the two apart. Names are matched as lowercase substrings in a
    /// fixed order (video, shield, health, freeze, superarrow), so a name such as "video_shield" is
    /// taken as a video reward.
    /// </summary>
    public bool _OnArrowTriggerEnter(GameObject arrow, Collider2D coll)
    {
        // A health item fills by maximumHealth, the largest heal addHealth can be asked for, and
        // takes ownership of the item instead of destroying it.
        if (coll.GetComponent<HealthItemController>())
        {
            var healthItemController = coll.GetComponent<HealthItemController>();
            healthItemController.setOwner(this.gameObject);
            this.addHealth(health.maximumHealth);
            return true;
        }

        // Looked up before branching but used only when forceUseItem is false; the item panel then
        // handles the pickup after a 0.7 second delay and the collider is not destroyed here.
        var itemPanelController = FindObjectOfType<ItemPanelController>();
        var collName = coll.transform.name.ToLower();
        float displayDelay = 0.7f;

        if (collName.Contains("video"))
        {
            if (forceUseVideoReward)
            {
                // Range with int bounds excludes the maximum, so index is 0 to 3 and each of the
                // four buffs has an equal chance.
                var index = UnityEngine.Random.Range(0, 4);
                if (index == 0)
                {
                    addShield(true);
                }
                else if (index == 1)
                {
                    addHealth(110);
                }
                else if (index == 2)
                {
                    freezeEnemy(true);
                }
                else
                {
                    superArrow();
                }
            }
            else
            {
                VideoRewardController.potentialVideoReward();
            }

            Destroy(coll.gameObject);
            return true;
        }
        if (forceUseItem)
        {
            if (collName.Contains("shield"))
            {
                addShield(true);
                Destroy(coll.gameObject);
            }
            else if (collName.Contains("health"))
            {
                addHealth(110);
                Destroy(coll.gameObject);
            }
            else if (collName.Contains("freeze"))
            {
                freezeEnemy(true);
                Destroy(coll.gameObject);
            }
            else if (collName.Contains("superarrow"))
            {
                superArrow();
                Destroy(coll.gameObject);
            }
            else
            {
                // Unrecognized names return false and leave the collider in place.
                return false;
            }
        }
        else
        {
            if (collName.Contains("shield"))
            {
                itemPanelController.takeShieldItem(coll.transform, displayDelay);
            }
            else if (collName.Contains("health"))
            {
                itemPanelController.takeHealthItem(coll.transform, displayDelay);
            }
            else if (collName.Contains("freeze"))
            {
                itemPanelController.takeFreezeItem(coll.transform, displayDelay);
            }
            else if (collName.Contains("superarrow"))
            {
                itemPanelController.takeSuperArrowItem(coll.transform, displayDelay);
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The alive check means a dead archer makes no sound, so die plays its sound before calling
    /// archer.die.
    /// </summary>
    private void beHitSoundPlay(bool die = false)
    {
        if (!this.archer.alive)
        {
            return;
        }

        this.audioSource.PlayOneShot(die ? this.dieSound : this.beHitSound);
    }

    /// <summary>
    /// Freezes every other character on a different layer, so same-layer allies are never frozen.
    /// Returns true if at least one target accepted the freeze, and only then reports item code 3
    /// online.
    /// </summary>
    public bool freezeEnemy(bool force = false)
    {
        if (!this.archer.alive)
        {
            return false;
        }

        bool frozeAny = false;
        StickmanArcherCharacter[] characters = FindObjectsOfType<StickmanArcherCharacter>();
        foreach (StickmanArcherCharacter character in characters)
        {
            if (character != this)
            {
                // force passes through to addFreeze, letting an already frozen enemy be frozen
                // again.
                if (!character.gameObject.layer.Equals(base.gameObject.layer) && character.addFreeze(force))
                {
                    frozeAny = true;
                }
            }
        }

        if (frozeAny)
        {
            if (isOnlineCountdown())
            {
                OnlineCountdownSceneController.instance.serverCommunicate.playerItem(3, health.currentHealth / health.maximumHealth);
            }
            else if (isOnlineSurvival())
            {
                OnlineSurvivalSceneController.instance.serverCommunicate.playerItem(3, health.currentHealth / health.maximumHealth);
            }
        }

        return frozeAny;
    }

    /// <summary>
    /// Without force an existing shield makes this a no-op returning false. With force any existing
    /// shield objects are destroyed and a fresh one is centred on the character with the given
    /// duration. showOnlineItem false suppresses the item code 2 report.
    /// </summary>
    public bool addShield(bool force = false, bool showOnlineItem = true, float duration = 5f)
    {
        if (!this.archer.alive)
        {
            return false;
        }

        ShieldController shieldController = this.transform.GetComponentInChildren<ShieldController>();
        if (!(shieldController == null) && !force)
        {
            return false;
        }

        this.destroyComponent(typeof(ShieldController));
        ShieldController newShield = UnityEngine.Object.Instantiate(shieldPrefab, this.transform, false);
        newShield.transform.rotation = Quaternion.identity;
        newShield.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        newShield.duration = duration;

        if (showOnlineItem)
        {
            if (isOnlineCountdown())
            {
                OnlineCountdownSceneController.instance.serverCommunicate.playerItem(2, health.currentHealth / health.maximumHealth);
            }
            else if (isOnlineSurvival())
            {
                OnlineSurvivalSceneController.instance.serverCommunicate.playerItem(2, health.currentHealth / health.maximumHealth);
            }
        }

        return true;
    }

    /// <summary>
    /// Spawns the freeze prefab as a child after removing any existing one; without force an
    /// already frozen character refuses and returns false.
    /// </summary>
    public bool addFreeze(bool force = false)
    {
        if (!this.archer.alive)
        {
            return false;
        }

        if (!force && this.freeze)
        {
            return false;
        }

        this.destroyComponent(typeof(FreezeElement));
        UnityEngine.Object.Instantiate(this.freezePrefab.transform, this.transform, false);
        return true;
    }

    /// <summary>
    /// Fails for a dead archer or one already at or above maximum health, so no animation or report
    /// is wasted. Otherwise the heal goes through HealthController.addHealth, a rising animation
    /// plays for 5 seconds above the archer's top centre under the nearest Canvas, and item code 0
    /// is reported online.
    /// </summary>
    public bool addHealth(float numberOfHealth)
    {
        if (!this.archer.alive)
        {
            return false;
        }

        if (this.health.currentHealth >= this.health.maximumHealth)
        {
            return false;
        }

        this.healthChanges.Add(HealthChangeType.buffHealth);
        this.health.addHealth(numberOfHealth);
        var ani = UnityEngine.Object.Instantiate(this.healthUpAnimation, UniGOFunc.getParent(this.transform, typeof(Canvas)), false);

        ani.position = this.archer.transform.TransformPoint(new Vector2(this.archer.rectTransform.rect.center.x, this.archer.rectTransform.rect.max.y));
        Destroy(ani.gameObject, 5f);
        if (isOnlineCountdown())
        {
            OnlineCountdownSceneController.instance.serverCommunicate.playerItem(0, health.currentHealth / health.maximumHealth);
        }
        else if (isOnlineSurvival())
        {
            OnlineSurvivalSceneController.instance.serverCommunicate.playerItem(0, health.currentHealth / health.maximumHealth);
        }
        return true;
    }

    /// <summary>
    /// Grants a single super arrow only while the archer holds none, so pickups never stack; plays
    /// the "Super Arrow" clip and reports item code 1.
    /// </summary>
    public bool superArrow()
    {
        if (!this.archer.alive)
        {
            return false;
        }

        if (this.archer.superArrow > 0)
        {
            return false;
        }

        audioSource.PlayOneShot(Resources.Load<AudioClip>("Super Arrow"));
        this.archer.addSuperArrow(1);
        if (isOnlineCountdown())
        {
            OnlineCountdownSceneController.instance.serverCommunicate.playerItem(1, health.currentHealth / health.maximumHealth);
        }
        else if (isOnlineSurvival())
        {
            OnlineSurvivalSceneController.instance.serverCommunicate.playerItem(1, health.currentHealth / health.maximumHealth);
        }
        return true;
    }

    /// <summary>
    /// Finds the body part struck by casting a ray from the collision point along the collision
    /// vector. The chosen hit must belong to this character, have a rigidbody, not be a trigger and
    /// not be on layer 9. When nothing qualifies, FirstOrDefault returns a default hit with a null
    /// collider and no blood is drawn.
    /// </summary>
    public void beHit(float healthDamage, Vector2 CollisionPoint, Vector2 CollisionVector)
    {
        var hits = Physics2D.RaycastAll(CollisionPoint, CollisionVector);
        var hit = hits.Where(delegate (RaycastHit2D candidate)
        {
            return candidate.collider.GetComponentInParent<StickmanArcherCharacter>() == this && candidate.collider.attachedRigidbody &&  !candidate.collider.isTrigger && candidate.collider.gameObject.layer != 9;
        }).FirstOrDefault();

        if (hit.collider != null)
        {
            RectTransform rectTransform = UnityEngine.Object.Instantiate(this.blood, hit.collider.transform, false);
            rectTransform.position = hit.point;
            rectTransform.rotation = Quaternion.identity;
            BloodController bloodController = rectTransform.GetComponent<BloodController>();
            // The blood spray is aimed along the collision vector, flipped by facing: +1 when the
            // archer's x scale is negative, otherwise -1.
            bloodController.transform.rotation = Quaternion.FromToRotation(new Vector2(1f, 0f), ((this.archer.transform.localScale.x < 0f) ? 1 : -1) * CollisionVector);
            bloodController.duration = ((this.health.currentHealth - healthDamage <= 0f) ? 0.13f : 0.12f);
            // Blood emission scales with damage: a 70 point hit gives 2 × 70 / 140 = 1.0, a 140
            // point hit gives 2.0. A lethal hit lengthens the duration from 0.12 to 0.13.
            bloodController.rateOverTimeScale = 2f * healthDamage / 140f;
            UnityEngine.Object.Destroy(rectTransform.gameObject, bloodController.duration + bloodController.lifeTime);

            lastImpactInfo = new LastImpactInfo { Rigidbody = hit.collider.attachedRigidbody, Collider = hit.collider, Force = CollisionVector };
        }
        else
        {
            lastImpactInfo = null;
        }

        lastHitHeadshot = false;
        this.healthChanges.Add(HealthChangeType.damage);
        // The hurt sound plays only for non-lethal hits, because die plays its own sound; the
        // check uses health before the damage below is applied.
        if (this.health.currentHealth - healthDamage > 0)
        {
            this.beHitSoundPlay();
        }
        this.archer.beHit();
        // Damage is applied last, so a lethal hit triggers death through health.onDie only after
        // the blood and lastImpactInfo are ready.
        this.health.addHealth(-healthDamage);
    }

   
    /// <summary>
    /// Uses the collision's collider names for headshot detection instead of a raycast; a null
    /// collision still deals plain damage but draws no blood and clears lastImpactInfo.
    /// </summary>
    private void beHit(float healthDamage, Collision2D coll)
    {
        if (coll != null && (UniversalFunc.isExist(coll.collider.transform.name, x2DamageName) || UniversalFunc.isExist(coll.collider.transform.parent.name, x2DamageName)))
        {
            // A 40 point hit becomes 120; the blood emission below then uses the tripled value.
            healthDamage *= 3;
            lastHitHeadshot = true;
            this.headShotTip();
            this.headshot = true;
            this.healthChanges.Add(HealthChangeType.headshot);
        }
        else
        {
            lastHitHeadshot = false;
            this.healthChanges.Add(HealthChangeType.damage);
        }
         
            if (coll != null)
            {
                // Force is the negated relative collision velocity, so the death fling pushes
                // along the incoming arrow's path.
                lastImpactInfo = new LastImpactInfo { Rigidbody = coll.collider.attachedRigidbody, Collider = coll.collider, Force = -UniGOFunc.collisionVelocity(coll) };
            }
            else
            {
                lastImpactInfo = null;
            }
        
        if (coll != null)
        {
            RectTransform rectTransform = UnityEngine.Object.Instantiate(this.blood, coll.collider.transform, false);
            rectTransform.position = coll.contacts[0].point;
            rectTransform.rotation = Quaternion.identity;
            BloodController bloodController = rectTransform.GetComponent<BloodController>();
            bloodController.transform.rotation = Quaternion.FromToRotation(new Vector2(1f, 0f), ((this.archer.transform.localScale.x < 0f) ? 1 : -1) * -UniGOFunc.collisionVelocity(coll));
            bloodController.duration = ((this.health.currentHealth - healthDamage <= 0f) ? 0.13f : 0.12f);
            bloodController.rateOverTimeScale = 2f * healthDamage / 140f;
            UnityEngine.Object.Destroy(rectTransform.gameObject, bloodController.duration + bloodController.lifeTime);
        }

        if (this.health.currentHealth - healthDamage > 0)
        {
            this.beHitSoundPlay();
        }
        this.archer.beHit();
        this.health.addHealth(-healthDamage);
    }

    /// <summary>
    /// Places the headshot tip 30 units beyond the character rect's top corner on the side the
    /// archer faces, judged by the sign of its x scale.
    /// </summary>
    public void headShotTip()
    {
        var headshot = UnityEngine.Object.Instantiate(this.headShotPrefab, this.transform, false);
        var character = this.GetComponent<RectTransform>();
        if (archer.transform.localScale.x < 0)
        {
            headshot.position = character.TransformPoint(new Vector2(character.rect.min.x - 30, character.rect.max.y));
        }
        else
        {
            headshot.position = character.TransformPoint(new Vector2(character.rect.max.x + 30, character.rect.max.y));
        }
    }

    /// <summary>
    /// Builds the fling from the last impact: a random factor from 1 to 1.7 scales the impact force
    /// plus 50 upward. With force (100, 0) and factor 1.5 the result is (150, 75). Without impact
    /// info a fixed (50, 50) push is used.
    /// </summary>
    public void die()
    {
        this.destroyComponent(typeof(ShieldController));
        this.destroyComponent(typeof(FreezeElement));
        if (lastImpactInfo != null)
        {
            var beHitRigidbody = lastImpactInfo.Rigidbody;
            var hitPoint = (Vector2)lastImpactInfo.Collider.transform.TransformPoint(lastImpactInfo.Collider.GetComponent<RectTransform>().rect.center);

            var hitPointLocal = (Vector2)archer.transform.InverseTransformPoint(hitPoint);

            float y = (hitPointLocal.y - this.archer.rectTransform.rect.min.y) / (this.archer.rectTransform.rect.max.y - this.archer.rectTransform.rect.min.y);
            float scale = UnityEngine.Random.Range(1f, 1.7f);
            var force = scale * (lastImpactInfo.Force * 1f + new Vector2(0, 50f));

            die(beHitRigidbody, force);

        }
        else
        {
            die(null, new Vector2(50, 50));
        }

    }

    /// <summary>
    /// Returns at once if the archer is already dead, so repeated deaths do nothing. An immortal
    /// character stays alive yet onDie still fires, so listeners see every death event.
    /// </summary>
    public void die(Rigidbody2D beHitRigidbody, Vector2 force)
    {
        if (!this.archer.alive)
        {
            return;
        }

        if (this.immortal)
        {
            this.archer.alive = true;
        }
        else
        {
            this.stopMove();
            this.beHitSoundPlay(true);
           
            // ObjectBreakout components are enabled, including those on inactive children, so the
            // body can fall apart.
            foreach (ObjectBreakout objectBreakout in base.GetComponentsInChildren<ObjectBreakout>(true))
            {
                objectBreakout.enabled = true;
            }
            // Pending coroutines and Invoke calls on the archer are cancelled before its death
            // runs, so queued shots or animations cannot resume on the corpse.
            this.archer.StopAllCoroutines();
            this.archer.CancelInvoke();
            this.archer.die(beHitRigidbody, force);
            // Health is drained by the full maximum so the health display ends at zero whatever
            // remained.
            this.health.addHealth(-this.health.maximumHealth);
            if (this.dieforCoin && PlayingSceneController.playing)
            {
                // The coin pickup appears 35 units above the archer's top centre under the nearest
                // Canvas; a headshot kill is worth 15, any other kill 10.
                var coinTake = UnityEngine.Object.Instantiate(this.coinTakePrefab.transform, UniGOFunc.getParent(this.transform, typeof(Canvas)), false).GetComponent<CoinTakeController>();
                coinTake.transform.position = this.archer.rectTransform.TransformPoint(new Vector2(this.archer.rectTransform.rect.center.x, this.archer.rectTransform.rect.max.y) + new Vector2(0, 35));
                if (headshot)
                {
                    coinTake.cost = 15;
                }
                else
                {
                    coinTake.cost = 10;
                }
            }
            
            if (this.destroyDelay >= 0f)
            {
                Destroy(this.transform.gameObject, this.destroyDelay);
            }
        }

        this.onDie.Invoke();
    }

    /// <summary>
    /// Destroys the whole GameObject of every component of the given type found in this object's
    /// hierarchy, not just the component.
    /// </summary>
    private void destroyComponent(Type type)
    {
        foreach (Component component in this.transform.GetComponentsInChildren(type))
        {
            Destroy(component.gameObject);
        }
    }

    /// <summary>
    /// Removing the movement and tween components freezes the body where it died before the
    /// breakout and fling take over.
    /// </summary>
    private void stopMove()
    {
        foreach (MovableObject movableObject in base.GetComponents<MovableObject>())
        {
            Destroy(movableObject);
        }
        foreach (iTween iTween in base.GetComponents<iTween>())
        {
            Destroy(iTween);
        }
    }

    private void ame()
    {
        this.die();
    }
}
