/*
 * Swaps an intact room for its broken pieces and manages the HP of every Furniture-tagged object.
 * Awake picks a wall-chunk prefab from the first two characters of the active scene name,
 * instantiates it hidden, and also hides roomChunksToEnable. Start stores the total furniture HP
 * as the 100% baseline for GetActualRoomIntegrity. disableRoom bursts particles, hides the room's
 * sprite, collider and listed objects, shows both chunk sets with the room's pose and velocity,
 * then raises OnRoomDestroy. The furniture helpers search the scene by tag on each call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RoomDamageHandler : MonoBehaviour
{
    public float DamageDelayOnStart;
    public List<GameObject> objectsToDisable;

    public GameObject roomChunksToEnable;
    public GameObject defaultWallChunks;

    public List<WallChunksChanger> wallChunks;

    [Header("Particles settings")]
    public ParticleSystem burstParticles;
    public float startLifeTimeDestroyParticles;
    public int particlesCount;

    public System.Action OnRoomDestroy;
    public bool roomDamageDisabled {get; private set;}
    public bool disabled {get; private set;}

    private float maxFurnitureHp;

    private SpriteRenderer roomSr;
    private Collider2D roomCollider;
    private Rigidbody2D rb;

    private GameObject actualGameChunks;

    private bool multiplayer;

    private void Awake()
    {
        roomChunksToEnable.SetActive(false);

        // The first entry whose prefix matches wins, and an entry without a prefab falls back to
        // defaultWallChunks.
        foreach(WallChunksChanger chunk in wallChunks) 
        {
            if(chunk.worldPrefix == getWorldPrefix()) 
            {
                if(chunk.wallChunks == null) {
                    actualGameChunks = Instantiate(defaultWallChunks,this.transform.position,Quaternion.identity);
                } else {
                    actualGameChunks = Instantiate(chunk.wallChunks,this.transform.position,Quaternion.identity);
                }
                break;
            }
        }

        // No matching prefix also falls back to the default chunks, so actualGameChunks is never
        // null after Awake.
        if(actualGameChunks == null) {
            actualGameChunks = Instantiate(defaultWallChunks,this.transform.position,Quaternion.identity);
        }
        
        // The chunks stay hidden until disableRoom shows them.
        actualGameChunks.SetActive(false);
    }

    private void Start()
    {
        roomSr = this.GetComponent<SpriteRenderer>();
        roomCollider = this.GetComponent<Collider2D>();
        rb = this.GetComponent<Rigidbody2D>();

        // The baseline is taken once here, so healing above the starting total or later furniture
        // can push integrity past 100.
        maxFurnitureHp = GetActualFurnitureHp();
    }

    public FurnitureProperties[] FindFurnitureOnScene()
    {
        GameObject[] GameObjectsFurn = GameObject.FindGameObjectsWithTag("Furniture");
        List<FurnitureProperties> FurnitureObjects = new List<FurnitureProperties>();
        foreach(GameObject g in GameObjectsFurn){
            FurnitureObjects.Add(g.GetComponent<FurnitureProperties>());
        }
        return FurnitureObjects.ToArray();
    }

    private float GetActualFurnitureHp()
    {
        float val = 0;
        FurnitureProperties[] furn = FindFurnitureOnScene();
        foreach(FurnitureProperties g in furn){
            val += g.ActualHp;
        }        
        return val;
    }

    public int GetActualRoomIntegrity(){
        // Example: baseline 200 HP and 150 left gives 100 / 200 * 150 = 75; the int cast truncates
        // toward zero. A zero baseline makes the division infinite.
        return (int)(100f / maxFurnitureHp * GetActualFurnitureHp()); 
    }

    public void disableRoom() 
    {
        burstParticlesOnDestroy();

        disabled = true;
        this.roomCollider.enabled = false;
        this.roomSr.enabled = false;
        this.rb.mass = 0;
        // Zero gravity keeps the hidden body from falling while the chunks take over.
        this.rb.gravityScale = 0;

        foreach (var o in objectsToDisable) {
            o.SetActive(false);
        }
        roomChunksToEnable.SetActive(true);
        actualGameChunks.SetActive(true);

        // The chunks were instantiated at the room's position in Awake, so they are moved to the
        // room's current pose before being seen.
        actualGameChunks.transform.position = this.transform.position;
        actualGameChunks.transform.rotation = this.transform.rotation;

        if(roomChunksToEnable.GetComponent<Rigidbody2D>() != null){
            // Copying the velocity lets the debris carry on with the room's motion.
            roomChunksToEnable.GetComponent<Rigidbody2D>().velocity = this.rb.velocity; }
        if(actualGameChunks.GetComponent<Rigidbody2D>() != null){
            actualGameChunks.GetComponent<Rigidbody2D>().velocity = this.rb.velocity; }

        // The delegate is null when nothing has subscribed, hence the check.
        if(OnRoomDestroy != null)
            OnRoomDestroy();
    }

    public void instantDestroy()
    {
        FurnitureProperties[] furn = FindFurnitureOnScene();
        foreach(FurnitureProperties g in furn){
            // This only zeroes each ActualHp; the room itself is not disabled here.
            g.ActualHp = 0;
        }
    }

    public void furnitureFullHeal()
    {
        FurnitureProperties[] furn = FindFurnitureOnScene();
        foreach(FurnitureProperties g in furn){
            // furnitureFullHeal and healFurniture do the same thing, restoring each piece to
            // startHealth.
            g.ActualHp = g.startHealth;
        }
    }

    public void healFurniture() {
        FurnitureProperties[] furn = FindFurnitureOnScene();
        foreach(FurnitureProperties g in furn){
            g.ActualHp = g.startHealth;
        }
    }

    public void disableFurnitureDamage()
    {
        foreach(FurnitureProperties g in FindFurnitureOnScene()){
            g.damageDisabled = true;
        }

        // roomDamageDisabled is set only here and is never cleared in this class.
        roomDamageDisabled = true;
    }

    public void temporarilyDisableFurnitureDamage(float timeToRecover) {
        foreach(FurnitureProperties g in FindFurnitureOnScene()){
            g.damageDisabled = true;
            // Each piece gets its own coroutine, and after timeToRecover seconds it clears
            // damageDisabled even if disableFurnitureDamage ran in the meantime. If this object is
            // deactivated or destroyed first, the coroutines stop and the flag stays set.
            StartCoroutine(coroutineEnableFurnitureDmg(g, timeToRecover));
        }
    }

    private IEnumerator coroutineEnableFurnitureDmg(FurnitureProperties f, float t) {
        yield return new WaitForSeconds(t);
        f.damageDisabled = false;
    }

    private string getWorldPrefix() 
    {
        // Throws for scene names shorter than two characters.
        return SceneManager.GetActiveScene().name.Substring(0, 2);
    }

    private void burstParticlesOnDestroy() 
    {
        if(burstParticles == null) { return; }

        // Detaching it means later moves or deactivation of the room no longer carry the particle
        // system along.
        burstParticles.transform.parent = null;

        var emitparams = new ParticleSystem.EmitParams();
        // Only the lifetime is overridden; other particle properties come from the system's own
        // settings.
        emitparams.startLifetime = startLifeTimeDestroyParticles;

        burstParticles.Emit(emitparams, particlesCount);
    }

    [System.Serializable] 
    public class WallChunksChanger 
    {
        /// <summary>
        /// Compared with the first two characters of the active scene name.
        /// </summary>
        public string worldPrefix;
        public GameObject wallChunks;
    }
}
