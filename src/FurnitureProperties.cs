/*
 * Tracks hit points for one furniture piece and takes them off on hard collisions. Awake reads
 * type, start health and per-hit cap from the single- or multiplayer asset, chosen by how many
 * Player-tagged objects exist, then fills ActualHp. Start keeps the body kinematic for 0.1
 * seconds, finds the room's RoomDamageHandler and may add FurnitureDestroyableHandler. Each
 * collision after the handler's start delay turns relative speed into capped damage and raises
 * dmgEvent. GetActualFurnitureIntegrity reports what is left as a percentage.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D), typeof(Collider2D), typeof(SpriteRenderer))]
public class FurnitureProperties : MonoBehaviour
{
    public FurnitureSharedHealthAsset spFurnituresProperties;
    public FurnitureSharedHealthAsset mpFurnituresProperties;

    public bool damageDisabled { get; set; }

    [HideInInspector]
    public FurnitureType furnitureType;
    [HideInInspector]
    public int startHealth;
    [HideInInspector]
    public float MaxDmgTreshold;
    [HideInInspector]
    public float ActualHp;
    /// <summary>
    /// Raised with the raw impact speed for every hit past the small-impact filter, including hits
    /// above the cap and hits while damageDisabled is set.
    /// </summary>
    public System.Action<float> dmgEvent;

    private RoomDamageHandler damageHandler;
    /// <summary>
    /// Seconds of Update since the piece started; collisions before the handler's
    /// DamageDelayOnStart are ignored.
    /// </summary>
    private float elapsedtime;
    private float collisionMagnitude;
    private Rigidbody2D rb;

    private void Awake()
    {
        setFurnitureProperties();
        ActualHp = startHealth;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Kinematic;
        // The body stays kinematic for 0.1 seconds, and then enablePhysics makes it dynamic.
        Invoke("enablePhysics", 0.1f);

        if (!tag.Equals("Furniture"))
        {
            Debug.LogError("Furniture tag is not assigned. " + transform.name);
            return;
        }
        // Start returns before this when the tag is wrong, so damageHandler stays null and
        // collisions are ignored.
        damageHandler = GameObject.FindGameObjectWithTag("Room").GetComponent<RoomDamageHandler>();

        // Destroyability comes from the asset the stats were read from.
        if ((GameObject.FindGameObjectsWithTag("Player").Length == 2 ? mpFurnituresProperties : spFurnituresProperties).destroyable)
        {
            gameObject.AddComponent<FurnitureDestroyableHandler>();
        }

        // Only the single-player asset is reset here, and calculateDamage below also records into
        // that same asset in either mode.
        spFurnituresProperties.ResetStat();
    }

    private void Update()
    {
        elapsedtime += Time.deltaTime;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (damageHandler == null || elapsedtime < damageHandler.DamageDelayOnStart) return;

        collisionMagnitude = coll.relativeVelocity.magnitude;
        if (collisionMagnitude > 0f)
            calculateDamage();
    }

    public void DisableFurnitureStates()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<Collider2D>().enabled = false;
        GetComponent<Rigidbody2D>().mass = 0f;
    }

    public void killThisFurniture()
    {
        ActualHp = 0f;
    }

    private void calculateDamage()
    {
        if (collisionMagnitude == 0f)
            return;

        // Every positive impact is recorded before the small-impact filter, so weak hits still
        // appear in the statistics.
        spFurnituresProperties.CollectStat(collisionMagnitude);

        //ignore small impacts
        if(collisionMagnitude < 0.75f)
        {
            collisionMagnitude = 0f;
            return;
        }

        // Per-hit cap, never below 1; e.g. startHealth 100 and MaxDmgTreshold 0.2 cap hits at 20,
        // so an impact of 35 costs 20 and one of 12 costs 12.
        float maxDmg = startHealth * MaxDmgTreshold;
        maxDmg = Mathf.Max(1f, maxDmg);

        //capping the actual dmg - treshold protection, max dmg limiter
        if (collisionMagnitude > maxDmg)
        {
            if (!damageDisabled)
            {
                ActualHp -= maxDmg;
            }
        }
        else
        {
            if (!damageDisabled)
            {
                ActualHp -= collisionMagnitude;
            }
        }

        //finally, clamp HP at 0
        if (ActualHp <= 0)
        {
            ActualHp = 0;
        }

        //notificator for showing a dmg popup
        if (dmgEvent != null)
        {
            dmgEvent(collisionMagnitude);
        }   

        collisionMagnitude = 0f;
    }

    private float getScaleMagnitude(float actualDmg, float maxDmgLimit)
    {
        if (actualDmg == 0f)
        {
            return 0f;
        }
        return actualDmg / maxDmgLimit;
    }

    public int GetActualFurnitureIntegrity()
    {
        // Percentage of start health left, truncated; e.g. ActualHp 37.6 of 50 gives 2 * 37.6 =
        // 75.2, returned as 75.
        return (int)(100f / startHealth * ActualHp);
    }

    private void setFurnitureProperties()
    {
        // With neither one nor two Player objects, none of these fields are set and they keep
        // their existing values.
        if (GameObject.FindGameObjectsWithTag("Player").Length == 1)
        {
            furnitureType = spFurnituresProperties.furnitureType;
            startHealth = spFurnituresProperties.startHealth;
            MaxDmgTreshold = spFurnituresProperties.maxDmgTreshold;
        }
        else if (GameObject.FindGameObjectsWithTag("Player").Length == 2)
        {
            furnitureType = mpFurnituresProperties.furnitureType;
            startHealth = mpFurnituresProperties.startHealth;
            MaxDmgTreshold = mpFurnituresProperties.maxDmgTreshold;
        }
    }

    private void enablePhysics()
    {
        rb.bodyType = RigidbodyType2D.Dynamic;
    }
}
